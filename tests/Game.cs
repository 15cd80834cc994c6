using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One launch of the game through the example's scene, driven as a player would, with the log kept.</summary>
public class Game : IDisposable
{
	public readonly string dir;
	public Host host;
	readonly StringWriter log = new StringWriter();
	readonly TextWriter stdout = Console.Out;

	public Game(string dir = null, int seed = 1)
	{
		this.dir = dir ?? Directory.CreateTempSubdirectory().FullName;
		UnityEngine.Random.InitState(seed);
		Console.SetOut(log);
		host = Scene.Launch(this.dir);
	}

	public string Log { get { return log.ToString(); } }

	public static T Find<T>(string name) where T : class
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public void Click(string name)
	{
		Assert.True(host.Click(name), "no active button " + name);
	}

	/// <summary>Play, and on the first run close the tutorial when it shows.</summary>
	public void Play()
	{
		Click("PlayButton");
		host.Seconds(1);
		if (host.Click("TutorialButton"))
			host.Frame();
	}

	static int Lane(GameObject item)
	{
		float x = item.transform.position.x;
		return (x > -0.8f && x < 0) || x > 0.8f ? 1 : 0;
	}

	/// <summary>How far ahead the first item in that lane, on either road, is.</summary>
	static float Danger(int lane)
	{
		float z = GameObject.Find("Pointer").transform.position.z;
		return UnityEngine.Object.FindObjectsOfType<ColliderHelper3D>().Select(c => c.gameObject)
			.Where(g => g.transform.position.z > z - 0.4f && Lane(g) == lane)
			.Select(g => g.transform.position.z).DefaultIfEmpty(float.MaxValue).Min();
	}

	/// <summary>Taps toward the lane whose next item is farther (dodge) or nearer (crash), frame by frame.</summary>
	public void Steer(bool dodge, Func<bool> until)
	{
		for (int i = 0; i < 3000 && !until(); i++)
		{
			int want = (Danger(0) > Danger(1)) == dodge ? 0 : 1;
			if (GameState.state == GameState.States.Running && Find<Player>("Player").currentPos != want)
				host.Tap(want == 1 ? Screen.width - 80 : 80);
			else
				host.Frame();
		}
		Assert.True(until(), Scene.State());
	}

	public void Crash()
	{
		host.Seconds(0.2f);
		Steer(false, () => GameObject.FindGameObjectsWithTag("boom").Length > 0);
	}

	public void GameOver()
	{
		Crash();
		host.Seconds(1.6f);
		Assert.Equal(GameState.States.GameOver, GameState.state);
	}

	public void Dispose()
	{
		Console.SetOut(stdout);
	}
}
