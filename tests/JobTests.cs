/*
 * Runs the game end to end as xunit facts. Each fact launches it with the Game helper, drives it
 * through the host with clicks, taps, Escape presses and simulated seconds, and asserts on
 * GameState, the shown menus, UI texts, transforms, PlayerPrefs and the captured log lines of the
 * stubbed services. Some facts first write a PlayerPrefs.txt into a fresh folder to start from a
 * saved state. Others launch again on the same folder to check what the first launch saved.
 * GameState, Time, PlayerPrefs and the stub's scene list are static, so the assembly runs the
 * facts one at a time.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
	/// <summary>
	/// Instantiated menus carry the "(Clone)" suffix and GameObject.Find skips inactive objects, so
	/// this is true only while an active copy of that menu exists.
	/// </summary>
	static bool Shown(string menu)
	{
		return GameObject.Find(menu + "(Clone)") != null;
	}

	static string Text(string name)
	{
		return Game.Find<Text>(name).text;
	}

	/// <summary>
	/// Reads the skybox tint as a three-decimal string so that values from before and after can be
	/// compared exactly.
	/// </summary>
	static string Tint()
	{
		Color c = Camera.main.GetComponent<Skybox>().material.GetColor("_Tint");
		return string.Format("{0:F3} {1:F3} {2:F3}", c.r, c.g, c.b);
	}

	[Fact]
	public void LaunchShowsTheMainMenuWithMusicRoadsAndPooledPlayers()
	{
		using Game game = new Game();
		Assert.Equal(GameState.States.Started, GameState.state);
		Assert.Equal(MenusHolder.Menu.MainMenu, UIManager.instance.currentMenu);
		Assert.True(Shown("MainMenu"));
		Assert.True(Game.Find<AudioSource>("Audio_Background").isPlaying);
		Assert.False(AudioListener.pause);
		// Twenty items with ColliderHelper3D already lie on the roads before the first run.
		Assert.Equal(20, UnityEngine.Object.FindObjectsOfType<ColliderHelper3D>().Length);
		Assert.Equal("Player(Clone)", PoolManager.instance.GetAtIndex("player 1", 1, false).name);
		Assert.Equal("Player 2(Clone)", PoolManager.instance.GetAtIndex("player 2", 1, false).name);
		Assert.Equal("1.0", PlayerPrefs.GetString("BundleVersion"));
		// After 3.1 simulated seconds on the menu, the camera must sit at local z -1.9, checked to
		// three decimals.
		game.host.Seconds(3.1f);
		Assert.Equal(-1.9f, Camera.main.transform.localPosition.z, 3);
		Assert.Contains("BI: menu MainMenu", game.Log);
	}

	[Fact]
	public void PlayStartsARunWithTheHudAndARisingSpeed()
	{
		using Game game = new Game();
		game.host.Seconds(3.1f);
		game.Click("PlayButton");
		Assert.Equal(GameState.States.Running, GameState.state);
		Assert.True(Shown("GameplayMenu"));
		Assert.Equal("0", Text("GamePlayScore"));
		Vector3 angle = Camera.main.transform.eulerAngles;
		// The run's camera angle must match one of the ShareHandler's preset positions, compared
		// on the x rotation only.
		Assert.Contains(Global.instance.GetComponent<ShareHandler>().positions, p => p.rotation.x == angle.x);
		Transform pointer = GameObject.Find("Pointer").transform;
		game.host.Seconds(1);
		float first = pointer.position.z;
		game.host.Seconds(1);
		Assert.True(first > 5);
		// For example, if the pointer is at 6 after one second, it must be past 12 after two, so
		// the second second covers more road than the first.
		Assert.True(pointer.position.z - first > first);
	}

	[Fact]
	public void TapsMovePlayersToTheTappedSidesLane()
	{
		using Game game = new Game();
		game.Play();
		// Steer taps at Screen.width - 80 for lane 1, and 1200 counts as such a right-side tap;
		// both players move together.
		game.host.Tap(1200);
		game.host.Seconds(0.2f);
		Assert.Equal(1, Game.Find<Player>("Player").currentPos);
		Assert.Equal(-0.5f, GameObject.Find("Player").transform.localPosition.x, 3);
		Assert.Equal(1.1f, GameObject.Find("Player 2").transform.localPosition.x, 3);
		game.host.Tap(80);
		game.host.Seconds(0.2f);
		Assert.Equal(0, Game.Find<Player>("Player 2").currentPos);
		Assert.Equal(-1.1f, GameObject.Find("Player").transform.localPosition.x, 3);
		Assert.Equal(0.5f, GameObject.Find("Player 2").transform.localPosition.x, 3);
	}

	[Fact]
	public void DodgedItemsScoreComeRoundAgainAndStepTheSkybox()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		// Seeds saved prefs in the type, key, value tab format that PlayerPrefs parses, with a
		// best score of 1 that this run passes at 2.
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), "i\tHighest Score\t1\ni\tshowTutorial\t1\n");
		using Game game = new Game(dir);
		string start = Tint();
		game.Play();
		// Keeps the nearest item to see what becomes of it once it is passed.
		GameObject first = UnityEngine.Object.FindObjectsOfType<ColliderHelper3D>().Select(c => c.gameObject)
			.OrderBy(g => g.transform.position.z).First();
		game.Steer(true, () => Score.GetScore() == 1);
		Assert.Equal("1", Text("GamePlayScore"));
		// A dodged item is not removed but moved more than 30 ahead of the pointer.
		Assert.True(first.transform.position.z > GameObject.Find("Pointer").transform.position.z + 30);
		game.Steer(true, () => Score.GetScore() == 2);
		Transform banner = GameObject.Find("NewRecordText").transform;
		Assert.True(banner.position.y > 5);
		float end = Time.time + 1.1f;
		// Steering goes on for 1.1 seconds so that the run continues while the banner comes down
		// to 1.7.
		game.Steer(true, () => Time.time > end);
		Assert.Equal(1.7f, banner.position.y, 3);
		Assert.NotEqual(start, Tint());
	}

	[Fact]
	public void CrashExplodesStopsAndEndsTheRun()
	{
		using Game game = new Game();
		game.Play();
		game.Crash();
		// There is exactly one explosion, at the x of whichever player crashed.
		GameObject boom = GameObject.FindGameObjectsWithTag("boom").Single();
		Assert.Contains(new[] { "Player", "Player 2" }, n => GameObject.Find(n).transform.position.x == boom.transform.position.x);
		Assert.Null(GameObject.Find("GamePlayScore"));
		// The struck item is the only Rigidbody left non-kinematic.
		Rigidbody item = UnityEngine.Object.FindObjectsOfType<Rigidbody>().Single(r => !r.isKinematic);
		float pointerZ = GameObject.Find("Pointer").transform.position.z, itemZ = item.transform.position.z;
		// For 1.4 seconds the pointer stands still while the item flies on and the state stays
		// Running; only after 1.6 seconds in all, as Game.GameOver waits, does it turn GameOver.
		game.host.Seconds(1.4f);
		Assert.Equal(pointerZ, GameObject.Find("Pointer").transform.position.z);
		Assert.True(item.transform.position.z > itemZ);
		Assert.Equal(GameState.States.Running, GameState.state);
		game.host.Seconds(0.2f);
		Assert.Equal(GameState.States.GameOver, GameState.state);
		Assert.Equal(MenusHolder.Menu.GameOverMenu, UIManager.instance.currentMenu);
	}

	[Fact]
	public void GameOverStoresScoresShowsAdsAndTheRatePopup()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		// TotalGamePlayed is stored as a float and lifeTimeScore as an int, as the f and i
		// prefixes say.
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), "f\tTotalGamePlayed\t7\ni\tlifeTimeScore\t91\n");
		using (Game game = new Game(dir))
		{
			game.Play();
			game.Steer(true, () => Score.GetScore() == 1);
			game.GameOver();
			int score = Score.GetScore();
			Assert.Equal("Score:  " + score, Text("GameOverScore"));
			Assert.Equal("Best Score:  " + score, Text("GameOverHighestScore"));
			// The seeded 91 plus this run's score; the 7 seeded games plus this one give 8 on the
			// next line.
			Assert.Equal(91 + score, PlayerPrefs.GetInt("lifeTimeScore"));
			Assert.Equal(8, PlayerPrefs.GetFloat("TotalGamePlayed"));
			Assert.Contains("Analytics: score " + score, game.Log);
			Assert.Contains("RatePopup", Scene.State());
			// The rate popup keeps the restart button from being clicked until it is closed.
			Assert.False(game.host.Click("RestartButton"));
			game.Click("RateCloseButton");
			int[] ads = new int[7];
			for (int i = 1; i < 7; i++)
			{
				// Entry k counts the ads shown through the first k+1 game overs of this launch, so
				// the expected array has one ad appear at the 4th game over and another at the
				// 7th.
				ads[i - 1] = game.Log.Split("Ads: show").Length - 1;
				game.Click("RestartButton");
				game.GameOver();
				Assert.Equal(MenusHolder.Menu.GameOverMenu, UIManager.instance.currentMenu);
			}
			ads[6] = game.Log.Split("Ads: show").Length - 1;
			Assert.Equal(new[] { 0, 0, 0, 1, 1, 1, 2 }, ads);
			Assert.DoesNotContain("RatePopup", Scene.State());
			Assert.Equal(1, PlayerPrefs.GetInt("RatePopShown"));
			// With the counts raised to 50 games and 1001 lifetime points, the popup shows again
			// and RatePopShown becomes 20.
			PlayerPrefs.SetFloat("TotalGamePlayed", 50);
			PlayerPrefs.SetInt("lifeTimeScore", 1001);
			game.Click("RestartButton");
			game.GameOver();
			Assert.Contains("RatePopup", Scene.State());
			Assert.Equal(20, PlayerPrefs.GetInt("RatePopShown"));
		}
	}

	[Fact]
	public void PauseFreezesResumeKeepsTheScoreAndEscapeQuits()
	{
		using Game game = new Game();
		game.Play();
		game.Steer(true, () => Score.GetScore() == 1);
		game.Click("PauseButton");
		Assert.Equal(GameState.States.Paused, GameState.state);
		Assert.Equal(0, Time.timeScale);
		float z = GameObject.Find("Pointer").transform.position.z;
		// With timeScale at 0, a simulated second leaves the pointer where it was.
		game.host.Seconds(1);
		Assert.Equal(z, GameObject.Find("Pointer").transform.position.z);
		Assert.True(Shown("PauseMenu"));
		game.Click("ResumeButton");
		Assert.Equal(GameState.States.Running, GameState.state);
		Assert.Equal("1", Text("GamePlayScore"));
		Assert.Equal(1, Score.GetScore());
		// Escape during a run pauses; a second Escape while paused quits.
		game.host.Key(KeyCode.Escape);
		Assert.Equal(GameState.States.Paused, GameState.state);
		Assert.False(game.host.quit);
		game.host.Key(KeyCode.Escape);
		Assert.True(game.host.quit);
		// The stub's Application.Quit saves the prefs, so the file on disk now holds showTutorial.
		Assert.Contains("showTutorial", File.ReadAllText(Path.Combine(game.dir, "PlayerPrefs.txt")));

		using Game again = new Game(game.dir);
		// On the main menu of a new launch, a single Escape quits.
		again.host.Key(KeyCode.Escape);
		Assert.True(again.host.quit);
	}

	[Fact]
	public void RestartLaysTheRoadAgainWithFreshPlayers()
	{
		using Game game = new Game();
		string start = Tint();
		game.Play();
		game.Steer(true, () => Score.GetScore() == 1);
		game.GameOver();
		GameObject oldPlayer = GameObject.Find("Player");
		game.Click("RestartButton");
		// 1.1 seconds after restarting, the pointer is between 5 and 7 and every item lies at 14
		// or beyond, as on a new road.
		game.host.Seconds(1.1f);
		Assert.Equal(GameState.States.Running, GameState.state);
		Assert.Equal("0", Text("GamePlayScore"));
		float z = GameObject.Find("Pointer").transform.position.z;
		Assert.InRange(z, 5, 7);
		Assert.All(UnityEngine.Object.FindObjectsOfType<ColliderHelper3D>(), c => Assert.True(c.transform.position.z >= 14));
		Assert.Empty(GameObject.FindGameObjectsWithTag("boom"));
		Assert.Equal(start, Tint());
		// The players are new objects, and Player 2 hangs from the Pointer again.
		Assert.NotSame(oldPlayer, GameObject.Find("Player"));
		Assert.Same(GameObject.Find("Pointer").transform, GameObject.Find("Player 2").transform.parent);
		foreach (Player player in new[] { Game.Find<Player>("Player"), Game.Find<Player>("Player 2") })
			Assert.Equal(player.lanes[player.currentPos], player.transform.localPosition.x, 3);
		Assert.Equal("Player(Clone)", PoolManager.instance.GetAtIndex("player 1", 1, false).name);

		// Restarting from the pause menu also starts running at once and closes that menu.
		game.Click("PauseButton");
		game.Click("RestartButton");
		Assert.Equal(GameState.States.Running, GameState.state);
		Assert.False(Shown("PauseMenu"));
		game.host.Seconds(1);
		Assert.InRange(GameObject.Find("Pointer").transform.position.z, 5, 7);
	}

	[Fact]
	public void TutorialPopsUpOnTheFirstRunOnly()
	{
		using Game game = new Game();
		game.Click("PlayButton");
		Assert.Equal(1, Game.Find<Player>("Player").currentPos);
		// The tutorial appears between 0.7 and 0.9 seconds after Play.
		game.host.Seconds(0.7f);
		Assert.False(Shown("Tutorial"));
		game.host.Seconds(0.2f);
		Assert.True(Shown("Tutorial"));
		// While it shows, Scene.NextItem finds nothing for either argument.
		Assert.Null(Scene.NextItem(false));
		Assert.Null(Scene.NextItem(true));
		Assert.False(game.host.Click("PauseButton"));
		// The pause button is blocked, but a tap still changes lane.
		game.host.Tap(80);
		Assert.Equal(0, Game.Find<Player>("Player").currentPos);
		game.Click("TutorialButton");
		float z = GameObject.Find("Pointer").transform.position.z;
		// After closing, the first item lies 26 to 32 ahead of the pointer.
		Assert.InRange(Scene.NextItem(false).transform.position.z, z + 26, z + 32);
		Assert.False(Shown("Tutorial"));
		Assert.True(UIManager.instance.IsCanvasGroupInteractable());
		game.host.End();

		using Game again = new Game(game.dir);
		again.Click("PlayButton");
		again.host.Seconds(1);
		Assert.False(Shown("Tutorial"));
		Assert.NotNull(Scene.NextItem(false));
	}

	[Fact]
	public void SoundButtonsMuteInStepAndAreRemembered()
	{
		using Game game = new Game();
		game.host.Frame();
		Sprite on = Game.Find<Image>("SoundButton").sprite;
		game.Click("SoundButton");
		Assert.True(AudioListener.pause);
		Sprite off = Game.Find<Image>("SoundButton").sprite;
		Assert.NotSame(on, off);
		game.Click("SettingsButton");
		game.host.Frame();
		// The settings menu's sound button shows the same off sprite, so both buttons follow one
		// setting.
		Assert.Same(off, Game.Find<Image>("SoundButton").sprite);
		game.Click("SoundButton");
		Assert.False(AudioListener.pause);
		// Two more clicks leave sound muted again before leaving settings.
		game.Click("SoundButton");
		game.Click("BackButton");
		Assert.Same(off, Game.Find<Image>("SoundButton").sprite);
		game.host.End();

		using Game again = new Game(game.dir);
		// On relaunch the mute is restored; the music still counts as playing because only the
		// listener is paused.
		Assert.True(AudioListener.pause);
		Assert.True(Game.Find<AudioSource>("Audio_Background").isPlaying);
		Assert.Same(Game.Find<SoundButton>("SoundButton").soundOffImage, Game.Find<Image>("SoundButton").sprite);
	}

	[Fact]
	public void ShareCardOpensClosesAndSharesAScreenshot()
	{
		using Game game = new Game();
		game.Play();
		game.GameOver();
		Transform card = GameObject.Find("ShareMenu").transform;
		game.Click("ShareMenubutton");
		game.host.Seconds(0.4f);
		// Opening moves the card in to scale 0.8 at x 0 with no tilt, and closing sends it back to
		// 0.4, x 200 and 10 degrees.
		Assert.Equal(0.8f, card.localScale.x, 3);
		Assert.Equal(0f, card.localPosition.x, 3);
		Assert.Equal(0f, card.eulerAngles.z, 3);
		game.Click("ShareMenubutton");
		game.host.Seconds(0.4f);
		Assert.Equal(0.4f, card.localScale.x, 3);
		Assert.Equal(200f, card.localPosition.x, 3);
		Assert.Equal(10f, card.eulerAngles.z, 3);

		game.Click("ShareScreenshotButton");
		byte[] png = File.ReadAllBytes(Path.Combine(game.dir, "Screenshot.png"));
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 64, 0, 0, 0, 32 }, png.Take(24));
		// Under the PNG layout, the zlib data starts 41 bytes in, after the signature, the header
		// chunk and the IDAT length and type. It ends before the 4-byte IDAT CRC and the 12-byte
		// end chunk. This reading holds for a single IDAT chunk.
		int idat = png.Length - 12 - 4 - (33 + 8 + 4);
		using MemoryStream pixels = new MemoryStream();
		new ZLibStream(new MemoryStream(png, 41, idat), CompressionMode.Decompress).CopyTo(pixels);
		// Each scanline is one filter byte plus 3 bytes per pixel, so 32 rows of 64 pixels give
		// 6176 bytes.
		Assert.Equal(32 * (1 + 64 * 3), pixels.Length);
		Assert.Contains("BI: buttonclick share", game.Log);
		string score = Score.GetScore().ToString();
		// Sharing is checked through the logged Android intent calls, whose text carries the score
		// as both the current and the top score.
		Assert.Contains("setAction(android.intent.action.SEND)", game.Log);
		Assert.Contains("putExtra(android.intent.extra.TEXT, I just scored " + score + " on", game.Log);
		Assert.Contains("my top is " + score, game.Log);
	}

	[Fact]
	public void SettingsAndStatisticsOpenAndGoBack()
	{
		using Game game = new Game();
		foreach (string menu in new[] { "SettingsMenu", "StatisticsMenu" })
		{
			// Derives the opening button from the menu's name, for example SettingsMenu to
			// SettingsButton.
			game.Click(menu.Replace("Menu", "Button"));
			Assert.True(Shown(menu));
			Assert.False(Shown("MainMenu"));
			Assert.Contains("BI: menu " + menu, game.Log);
			game.Click("BackButton");
			Assert.True(Shown("MainMenu"));
			Assert.False(Shown(menu));
		}
	}

	[Fact]
	public void SceneHelpersAttachSpinAnimateAndLoopAudio()
	{
		using Game game = new Game();
		// The screen edge sits at x 5 times 1280 over 720, about 8.889.
		Assert.Equal(5f * 1280 / 720, GameObject.Find("ScreenEdge").transform.position.x, 3);
		Animation animation = Game.Find<Animation>("Player");
		Assert.True(animation.IsPlaying("run"));
		AnimationHandler handler = Game.Find<AnimationHandler>("Player");
		handler.RunAnimation("jump");
		Assert.True(animation.IsPlaying("jump"));
		game.host.Seconds(0.4f);
		// The jump is still playing at 0.4 seconds and has given way to run by 0.6.
		Assert.True(animation.IsPlaying("jump"));
		game.host.Seconds(0.2f);
		Assert.True(animation.IsPlaying("run"));
		game.host.Seconds(0.6f);
		// 1.2 simulated seconds in, every TweenLooper has turned about y.
		Assert.All(UnityEngine.Object.FindObjectsOfType<TweenLooper>(), t => Assert.True(t.transform.eulerAngles.y > 0));
		game.host.Seconds(0.3f);
		// Ambient audio plays by 1.5 seconds in all.
		Assert.True(Game.Find<AudioSource>("Audio_Ambient").isPlaying);
		// Even with ClampForever, jump still falls back to run within 0.6 seconds.
		handler.animations[0].mode = WrapMode.ClampForever;
		handler.RunAnimation("jump");
		game.host.Seconds(0.6f);
		Assert.True(animation.IsPlaying("run"));
	}
}
