// The host's part of the game: lays out the scene, the prefabs and the menus as the Unity editor
// would load them (no scene file is written), and reads the state line. Shared by the example and
// the tests.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the whole game scene in code. Object names here are load-bearing: ColliderHelper3D,
/// Explode, State and Host.Click all find objects by name.
/// </summary>
public static class Scene
{
	/// <summary>
	/// The parent is set before localPosition, so x, y and z are offsets from the parent. For
	/// example, the Main Camera at (0, 1.5, -4) keeps that offset while CameraMove carries Pointer
	/// forward.
	/// </summary>
	static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Host.Click picks buttons by this object name and invokes onClick, so the name is the word
	/// that the click command takes.
	/// </summary>
	static GameObject Button(GameObject parent, string name, UnityAction onClick)
	{
		GameObject g = Child(parent, name);
		g.AddComponent<Button>().onClick.AddListener(onClick);
		return g;
	}

	static Text Text(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<Text>();
	}

	/// <summary>
	/// UIManager and Host.Click read this CanvasGroup for interactable. fill runs before Register,
	/// which takes the menu and every descendant it has at that moment out of the scene. The menu
	/// therefore exists only as a prefab under Menus/NAME, the path UIManager.GetMenu loads.
	/// </summary>
	static void Menu(MenusHolder.Menu menu, System.Action<GameObject> fill)
	{
		GameObject g = new GameObject(menu.ToString());
		g.AddComponent<CanvasGroup>();
		fill(g);
		Resources.Register("Menus/" + menu, g);
	}

	static void SoundButton(GameObject menu, Sprite on, Sprite off)
	{
		GameObject g = Child(menu, "SoundButton");
		g.AddComponent<SoundButton>().soundOffImage = off;
		g.GetComponent<Image>().sprite = on;
	}

	/// <summary>
	/// The start x equals lanes[lane], so each runner begins on its lane: Player at -1.1 is lane 0
	/// of {-1.1, -0.5}, and Player 2 at 1.1 is lane 1 of {0.5, 1.1}. A tap right of the middle (640
	/// at the default width 1280) sends both runners to lane 1, at -0.5 and 1.1.
	/// </summary>
	static GameObject Player(GameObject pointer, string name, float x, float y, float z, float[] lanes, int lane)
	{
		GameObject g = Child(pointer, name, x, y, z);
		Player player = g.AddComponent<Player>();
		player.lanes = lanes;
		player.currentPos = lane;
		// Against an item's 0.4 box, the stub's overlap test needs every axis gap below 0.35. At y
		// -0.1 against an item at y 0 that always holds, so a hit turns on x and z only: a runner
		// at -1.1 never meets an item at -0.5.
		g.AddComponent<Collider>().size = new Vector3(0.3f, 0.3f, 0.3f);
		Animation animation = g.AddComponent<Animation>();
		animation.AddClip("run", 1);
		animation.AddClip("jump", 0.5f);
		AnimationHandler handler = g.AddComponent<AnimationHandler>();
		handler.runOnAwake = true;
		handler.defaultAnimation = new AnimationParam { name = "run", animationName = "run", mode = WrapMode.Loop };
		handler.animations = new[] { new AnimationParam { name = "jump", animationName = "jump", mode = WrapMode.Once } };
		return g;
	}

	/// <summary>
	/// The x range spans the same two values as that side's runner lanes. The two roads lie on
	/// opposite sides of x = 0, which is how NextItem tells them apart.
	/// </summary>
	static void Road(string name, float laneA, float laneB, float zStart)
	{
		SpaceItemsCreator road = new GameObject(name).AddComponent<SpaceItemsCreator>();
		road.numItems = 10;
		road.prefabs = new SpacePrefabs { prefabsNames = new[] { "ITEM" } };
		road.x = new SpaceAxis { gap = 2, range = new Range(laneA, laneB) };
		road.y = new SpaceAxis { range = new Range(0, 0) };
		road.z = new SpaceAxis { rangeStart = zStart, range = new Range(6, 12), isStaticRange = false };
		road.scaleRange = new Range(0, 0);
	}

	/// <summary>A new launch of the game on dataDir: the scene is laid out and its first frame runs.</summary>
	public static Host Launch(string dataDir)
	{
		// The Host constructor resets engine state only. The next lines reset the game's own
		// statics, which would otherwise carry over between launches in one process.
		Host host = new Host(dataDir);
		// Static state that a new process would start with.
		Events.instance.Clear();
		GameState.state = GameState.States.Started;

		// Main is added before UIManager. Host runs Start in the order of each object's
		// components, so Main's listeners are in place first, and UIManager's game-over ordering
		// depends on that.
		GameObject scripts = new GameObject("_scripts_");
		scripts.AddComponent<Main>();
		scripts.AddComponent<GameState>();
		Score score = scripts.AddComponent<Score>();
		scripts.AddComponent<PoolManager>();
		scripts.AddComponent<Items>();
		Config config = scripts.AddComponent<Config>();
		scripts.AddComponent<Global>();
		ShareHandler share = scripts.AddComponent<ShareHandler>();
		scripts.AddComponent<UIManager>();
		SkyBoxColorChanger skybox = scripts.AddComponent<SkyBoxColorChanger>();
		AudioLooper looper = scripts.AddComponent<AudioLooper>();

		config.APP_NAME = "Runner";
		config.BUNDLE_VERSION = "1.0";

		GameObject pointer = new GameObject("Pointer");
		pointer.AddComponent<CameraMove>();
		Player(pointer, "Player", -1.1f, -0.1f, 0.04f, new[] { -1.1f, -0.5f }, 0);
		Player(pointer, "Player 2", 1.1f, -0.087f, -0.043f, new[] { 0.5f, 1.1f }, 1);
		// The Recycler sits 2 behind the runners, and its 4-wide box spans both roads (x from -2
		// to 2). An item's 0.4 box meets it once their z gap drops under 0.7, and that touch adds
		// a point.
		Child(pointer, "Recycler", 0, 0, -2).AddComponent<Collider>().size = new Vector3(4, 1, 1);
		GameObject camera = Child(pointer, "Main Camera", 0, 1.5f, -4);
		// The tag is how Camera.main finds this object. It yields a camera only after the Camera
		// component is added for the share handler below.
		camera.tag = "MainCamera";
		camera.AddComponent<Skybox>();

		Road("LeftRoadItems", -1.1f, -0.5f, 10);
		Road("RightRoadItems", 0.5f, 1.1f, 10);

		new GameObject("Audio_Background").AddComponent<AudioSource>().loop = true;
		// In the stub, isPlaying runs out at Play time plus delay plus clip length. This source
		// therefore counts as playing for one real second after each Play, while the looping
		// background stays playing once started.
		new GameObject("Audio_Ambient").AddComponent<AudioSource>().clipLength = 1;
		new GameObject("MobileCore").AddComponent<MobileCoreHandler>();
		new GameObject("ScreenEdge").AddComponent<ScreenAttach>().attachTo = ScreenAttach.positions.Right;
		score.NewRecordTextGameObject = new GameObject("NewRecordText");

		// These strings equal the names of the Text objects made in the gameplay and game-over
		// menus below.
		score.gamePlayScore = "GamePlayScore";
		score.GameOverScore = "GameOverScore";
		score.GameOverHighestScore = "GameOverHighestScore";
		share.camera = camera.AddComponent<Camera>();
		share.positions = new[] {
			new ShareHandler.Positions { position = new Vector3(0, 1.5f, -1.9f), rotation = new Vector3(10, 0, 0) },
			new ShareHandler.Positions { position = new Vector3(0, 2.5f, -1.9f), rotation = new Vector3(25, 0, 0) }
		};
		skybox.skyboxColors = new[] { new Color(0.1f, 0.1f, 0.3f), new Color(0.3f, 0.1f, 0.3f), new Color(0.1f, 0.3f, 0.1f), new Color(0.3f, 0.3f, 0.1f) };
		skybox.scores = new[] { 1, 10, 25 };
		skybox.tweenTime = 1;
		looper.audios = new[] { new AudioLooper.audioLoop { audioName = "Audio_Ambient", delayTime = 0.5f } };

		// Registering takes each prefab out of the scene, so only its instances play. The ITEM
		// prefab itself never collides and never shows up in NextItem.
		Resources.Register("Prefabs/Boom", new GameObject("Boom"));
		GameObject item = new GameObject("ITEM");
		item.AddComponent<Collider>().size = new Vector3(0.4f, 0.4f, 0.4f);
		item.AddComponent<Rigidbody>();
		// Runners are matched by object name, so renaming Player or Player 2 stops game over.
		// Touching a runner sends onGameOver with both objects, while touching the Recycler adds a
		// point instead.
		item.AddComponent<ColliderHelper3D>().colliderParams = new[] {
			new ColiiderParams { gameObjectName = "Player", TriggerEvent = false, CallToMethod = "onGameOver" },
			new ColiiderParams { gameObjectName = "Player 2", TriggerEvent = false, CallToMethod = "onGameOver" },
			new ColiiderParams { gameObjectName = "Recycler", addToScore = true }
		};
		item.AddComponent<Explode>();
		TweenLooper spin = item.AddComponent<TweenLooper>();
		spin.rotation = new TweenLooper.axises { x = new TweenLooper.axis(), y = new TweenLooper.axis { allow = true }, z = new TweenLooper.axis() };
		spin.delayRotationRandom = 0.5f;
		Resources.Register("Prefabs/ITEM", item);

		Sprite soundOn = new Sprite(), soundOff = new Sprite();
		Menu(MenusHolder.Menu.MainMenu, m => {
			Button(m, "PlayButton", () => GameState.instance.StartGame());
			Button(m, "SettingsButton", () => UIManager.instance.ShowMenu(MenusHolder.Menu.SettingsMenu));
			Button(m, "StatisticsButton", () => UIManager.instance.ShowMenu(MenusHolder.Menu.StatisticsMenu));
			SoundButton(m, soundOn, soundOff);
		});
		Menu(MenusHolder.Menu.GameplayMenu, m => {
			Text(m, "GamePlayScore");
			Button(m, "PauseButton", () => GameState.instance.PauseGame());
		});
		Menu(MenusHolder.Menu.PauseMenu, m => {
			Button(m, "ResumeButton", () => GameState.instance.ResumeGame());
			Button(m, "RestartButton", () => GameState.instance.RestartGame());
		});
		Menu(MenusHolder.Menu.GameOverMenu, m => {
			Text(m, "GameOverScore");
			Text(m, "GameOverHighestScore");
			Button(m, "RestartButton", () => GameState.instance.RestartGame());
			GameObject card = Child(m, "ShareMenu", 200, -100);
			Text(card, "ShareMenuText");
			Child(card, "ShareImage").AddComponent<RawImage>().texture = new RenderTexture(64, 32, 24);
			// The two share buttons do nothing when clicked.
			Button(m, "ShareMenubutton", () => { });
			Button(m, "ShareScreenshotButton", () => { });
		});
		Menu(MenusHolder.Menu.Tutorial, m => Button(m, "TutorialButton", () => Global.scripts.GetComponent<Main>().TutorialEnded()));
		Menu(MenusHolder.Menu.RatePopup, m => Button(m, "RateCloseButton", () => UIManager.instance.HidePopup(MenusHolder.Menu.RatePopup, false)));
		Menu(MenusHolder.Menu.SettingsMenu, m => {
			SoundButton(m, soundOn, soundOff);
			Button(m, "BackButton", () => UIManager.instance.ShowMenu(MenusHolder.Menu.MainMenu));
		});
		Menu(MenusHolder.Menu.StatisticsMenu, m => Button(m, "BackButton", () => UIManager.instance.ShowMenu(MenusHolder.Menu.MainMenu)));

		// This first frame wakes and starts every active behaviour, so the returned host is
		// already past Start.
		host.Frame();
		return host;
	}

	/// <summary>The nearest item ahead of the players on one road.</summary>
	public static GameObject NextItem(bool rightRoad)
	{
		// Items are found through their ColliderHelper3D. One counts as ahead while its z exceeds
		// the Pointer's z less 0.3: with the Pointer at 20, an item at 19.8 still counts and one
		// at 19.6 does not. The sign of x picks the road.
		float z = GameObject.Find("Pointer").transform.position.z;
		return Object.FindObjectsOfType<ColliderHelper3D>().Select(c => c.gameObject)
			.Where(g => g.transform.position.x > 0 == rightRoad && g.transform.position.z > z - 0.3f)
			.OrderBy(g => g.transform.position.z).FirstOrDefault();
	}

	static string Item(GameObject g)
	{
		return g == null ? "none" : string.Format(CultureInfo.InvariantCulture, "{0:F1}@{1:F1}", g.transform.position.x, g.transform.position.z);
	}

	public static string State()
	{
		string menu = UIManager.instance.currentMenu.ToString();
		// Every CanvasGroup object found, with (Clone) stripped from its name, is listed as a
		// popup unless its name equals the current menu. This works because menus are named after
		// their enum value.
		string popups = string.Join(",", Object.FindObjectsOfType<CanvasGroup>().Select(c => c.gameObject.name.Replace("(Clone)", "")).Where(n => n != menu));
		return string.Format(CultureInfo.InvariantCulture, "state={0} timeScale={1} score={2} best={3} menu={4} popups={5} pointerZ={6:F2} lanes={7},{8} next={9},{10}",
			GameState.state, Time.timeScale, Score.GetScore(), Score.GetTopScore(), menu, popups,
			GameObject.Find("Pointer").transform.position.z, GameObject.Find("Player").GetComponent<Player>().currentPos,
			GameObject.Find("Player 2").GetComponent<Player>().currentPos, Item(NextItem(false)), Item(NextItem(true)));
	}
}
