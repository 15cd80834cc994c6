/*
 * xUnit tests that drive game components through a Host built on a fresh temporary directory,
 * advancing it with Frame or Seconds. They check that the pool manager clones and hands on items,
 * that events reach listeners only for the exact raised type, that the skybox changes colour on
 * score events, and that Global keeps its unique id and shuffles fully.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	class Base : GameEvent { }
	class Sub : Base { }

	[Fact]
	public void PoolManagerCreatesDuplicatesAndHandsOnTheNext()
	{
		Host host = new Host(Directory.CreateTempSubdirectory().FullName);
		PoolManager pool = new GameObject("pool").AddComponent<PoolManager>();
		host.Frame();
		GameObject prefab = new GameObject("item");
		// The asserts below expect indices 0 and 1 to be filled from one prefab. Index 2 is out of
		// range unless the wrap flag is true, in which case it returns the first item.
		pool.CreatePool("items", prefab, 1, false);
		Assert.Equal("item(Clone)", pool.GetFirst("items").name);
		Assert.NotNull(pool.GetAtIndex("items", 1, false));
		Assert.Null(pool.GetAtIndex("items", 2, false));
		Assert.Same(pool.GetFirst("items"), pool.GetAtIndex("items", 2, true));

		GameObject player = new GameObject("Player");
		pool.AddToPool("players", player, true, 1);
		pool.Duplicate("players");
		Assert.Same(player, pool.GetFirst("players"));
		Assert.Equal("Player(Clone)", pool.GetAtIndex("players", 2, false).name);
		GameObject next = pool.GetAtIndex("players", 1, false);
		// The returned item takes the name passed in, while the clone at index 2 keeps its
		// "(Clone)" name.
		Assert.Same(next, pool.DestroyFirstAndGetNext("players", 1, "Player", Vector3.zero));
		Assert.Equal("Player", next.name);
		Assert.Equal("Player(Clone)", pool.GetAtIndex("players", 2, false).name);
		// The frame must run before Find, so that only the renamed item answers to "Player".
		host.Frame();
		Assert.Same(next, GameObject.Find("Player"));
		pool.DestroyFirstAndGetNext("items");
		// The pool held two items, so a second destroy leaves nothing to return.
		Assert.Null(pool.DestroyFirstAndGetNext("items"));
	}

	[Fact]
	public void EventsDispatchByExactTypeAndListenAgainAfterClear()
	{
		Events events = new Events();
		List<string> got = new List<string>();
		Events.EventDelegate<Base> onBase = e => got.Add("base");
		events.AddListener(onBase);
		// The listener is added twice and Sub is raised, yet only one "base" is expected, so
		// neither duplicates nor subtypes add calls.
		events.AddListener(onBase);
		events.Raise(new Sub());
		events.Raise(new Base());
		Assert.Equal(new[] { "base" }, got);
		events.RemoveListener(onBase);
		events.Raise(new Base());
		events.AddListener(onBase);
		events.Clear();
		events.Raise(new Base());
		events.AddListener(onBase);
		events.Raise(new Base());
		Assert.Equal(new[] { "base", "base" }, got);
	}

	[Fact]
	public void SkyboxListensOnceScoresAreSetAndWrapsToTheFirstColour()
	{
		Host host = new Host(Directory.CreateTempSubdirectory().FullName);
		Events.instance.Clear();
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		Material sky = camera.AddComponent<Skybox>().material;
		SkyBoxColorChanger changer = new GameObject("skybox").AddComponent<SkyBoxColorChanger>();
		Color first = new Color(1, 0, 0), second = new Color(0, 0, 1);
		changer.skyboxColors = new[] { first, second };
		changer.scores = new int[0];
		changer.tween = false;
		host.Frame();
		int score = Score.GetScore();
		// All three thresholds equal the current score, so each raised event advances the colour.
		// With two colours the second event wraps back to the first.
		SkyBoxColorChanger.setScores(new[] { score, score, score });
		SkyBoxColorChanger.clear(false);
		Events.instance.Raise(new Score.onScoreChanged());
		Assert.Equal(second, sky.GetColor("_Tint"));
		Events.instance.Raise(new Score.onScoreChanged());
		Assert.Equal(first, sky.GetColor("_Tint"));
	}

	[Fact]
	public void GlobalKeepsItsIdAndShufflesEveryOrder()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		new Host(dir).Seconds(2200);
		string id = Global.GetUniqueID();
		Assert.StartsWith("English-", id);
		new Host(dir);
		Assert.Equal(id, Global.GetUniqueID());

		HashSet<string> arrays = new HashSet<string>(), lists = new HashSet<string>();
		Global global = new GameObject("_scripts_").AddComponent<Global>();
		// There are 3! = 6 orders of three items, and 200 tries are expected to reach all of them
		// for both shuffle methods.
		for (int i = 0; i < 200; i++)
		{
			int[] array = { 1, 2, 3 };
			Global.ShuffleArray(array);
			arrays.Add(string.Join("", array));
			List<int> list = new List<int> { 1, 2, 3 };
			global.Shuffle(list);
			lists.Add(string.Join("", list));
		}
		Assert.Equal(6, arrays.Count);
		Assert.Equal(6, lists.Count);
	}
}
