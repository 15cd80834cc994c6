/*
 * Sets up the game on launch and drives each run through handlers for game-state and menu events.
 * Awake fixes orientation, frame rate and the analytics session. Start settles stored preferences,
 * seeds the two road item creators, preloads menus, pools both player objects and subscribes to
 * the shared Events bus. Game over counts runs for ads, saves totals and stops the pointer; a
 * restart resets road items and the pointer, then respawns both players from the pool after a
 * short delay. Handlers share state through PlayerPrefs keys such as showTutorial, TotalGamePlayed
 * and RatePopShown.
 */
using UnityEngine;
using System.Collections;
using Zaltarex;
using Zaltarex.Reporting;

public class Main : MonoBehaviour
{

    /// <summary>
    /// Counts game overs since the last ad. OnGameOver checks it before incrementing, so starting
    /// from 0 the first ad comes on the fourth game over, and after that on every third one,
    /// because the counter resets to 0 and then goes straight to 1.
    /// </summary>
    private int adsCounter = 0;

    void Awake() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;  // disable auto screen sleep
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        // AutoRotation with only the landscape flags enabled lets the screen turn between the two
        // landscape orientations only.
        Screen.orientation = ScreenOrientation.AutoRotation;
        Application.targetFrameRate = 60;
        GoogleAnalyticsHandler.StartSession();
    }

    void Start()
    {




        // Together with the check below, this leaves the stored BundleVersion equal to the current
        // config value, whether this is the first launch or the version has changed.
        if (!PlayerPrefs.HasKey("BundleVersion")) {
            PlayerPrefs.SetString("BundleVersion", Config.instance.BUNDLE_VERSION);

        }

        string bundleVersion = PlayerPrefs.GetString("BundleVersion", Config.instance.BUNDLE_VERSION);
        if (bundleVersion != Config.instance.BUNDLE_VERSION) {
            PlayerPrefs.SetString("BundleVersion", Config.instance.BUNDLE_VERSION);
        }


        // A stored value of -1 pauses all audio. The default of 1 keeps sound on for new installs.
        // The music below is still started either way.
        if (PlayerPrefs.GetInt("BackgroundMusic", 1) == -1) {
            AudioListener.pause = true;
        }

        var bgMusic = Global.GetAudio("Audio_Background");
        bgMusic.Play();

        // Until the tutorial has been flagged as shown, both creators start their z range at -550.
        // This has to happen before Create below so the creators use it. TutorialEnded later moves
        // the range ahead of the pointer.
        if (PlayerPrefs.GetInt("showTutorial", 0) == 0) {
            GameObject.Find("RightRoadItems").GetComponent<SpaceItemsCreator>().z.rangeStart = -550.0f;
            GameObject.Find("LeftRoadItems").GetComponent<SpaceItemsCreator>().z.rangeStart = -550.0f;
        }

        GameObject.Find("RightRoadItems").GetComponent<SpaceItemsCreator>().Create();
        GameObject.Find("LeftRoadItems").GetComponent<SpaceItemsCreator>().Create();
        

        // These three menus are preloaded before the current menu is shown.
        UIManager.instance.PreloadMenus(new MenusHolder.Menu[]{MenusHolder.Menu.MainMenu, MenusHolder.Menu.GameOverMenu, MenusHolder.Menu.GameplayMenu});
		UIManager.instance.ShowCurrentMenu();

        //  store player objects for later poolings
        GameObjectExtension.StoreInitData(new [] {
            GameObject.Find("Player"),
            GameObject.Find("Player 2")
        });

        //  add prefabs for object pooling
        PoolManager.instance.AddToPool("player 1", GameObject.Find("Player"), true, 1);
        PoolManager.instance.AddToPool("player 2", GameObject.Find("Player 2"), true, 1);

        Events.instance.AddListener<GameState.OnBeforeGameRestarted> (OnBeforeGameRestarted);
        Events.instance.AddListener<GameState.OnGameRestarted> (OnGameRestarted);
		Events.instance.AddListener<GameState.OnBeforeGameOver> (OnBeforeGameOver);
        Events.instance.AddListener<GameState.OnGameOver> (OnGameOver);
        Events.instance.AddListener<GameState.OnGameStarted>(OnGameStarted);

		Events.instance.AddListener<UIManager.onMenuShown>(onMenuShown);

        // MobileCore is set up only on Android. OnGameOver uses the same platform check before
        // showing an ad.
        if (Application.platform == RuntimePlatform.Android)
        {
            GameObject.Find("MobileCore").GetComponent<MobileCoreHandler>().init();
        }

        BI.EventSimple("menu", "MainMenu");

        // Slides the camera to local z -1.9 over 3 seconds.
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash("islocal", true, "z", -1.9f, "time", 3));
    }

    public void Init()
    {



    }

	public void OnGameStarted(GameState.OnGameStarted e)
	{
        ShareHandler.SetCameraAngle();
        // Runs on the first game only. showTutorial is set to 1 right away, so the popup is
        // scheduled once across launches. Both players keep invokeClickAnyway on until
        // TutorialEnded turns it off.
        if (PlayerPrefs.GetInt("showTutorial", 0) == 0) {
            StartCoroutine(CoroutineUtils.DelayRealSeconds(this, () =>
            {
                showTutorial();
            }, 0.8f));
            PlayerPrefs.SetInt("showTutorial", 1);
            GameObject.Find("Player").GetComponent<Player>().invokeClickAnyway = true;
            GameObject.Find("Player 2").GetComponent<Player>().invokeClickAnyway = true;
            GameObject.Find("Player").GetComponent<Player>().SwitchPosition(Screen.width);
            
        }

	}

    /// <summary>
    /// Stops the pointer from speeding up while the tutorial popup is open.
    /// </summary>
    public void showTutorial() {
        GameObject.Find("Pointer").GetComponent<CameraMove>().increaseSpeed = false;
        UIManager.instance.ShowPopup(MenusHolder.Menu.Tutorial, null, true);
    }

    /// <summary>
    /// Undoes the tutorial settings from OnGameStarted and showTutorial. It also moves item
    /// spawning 20 units ahead of the pointer's current z and then resets both creators. For
    /// example, with the pointer at z 35, spawning starts at 55.
    /// </summary>
    public void TutorialEnded() {
        UIManager.instance.HidePopup(MenusHolder.Menu.Tutorial, false);
        GameObject.Find("Player").GetComponent<Player>().invokeClickAnyway = false;
        GameObject.Find("Player 2").GetComponent<Player>().invokeClickAnyway = false;
        GameObject.Find("Pointer").GetComponent<CameraMove>().increaseSpeed = true;

        GameObject.Find("RightRoadItems").GetComponent<SpaceItemsCreator>().z.rangeStart = GameObject.Find("Pointer").transform.position.z + 20.0f;
        GameObject.Find("LeftRoadItems").GetComponent<SpaceItemsCreator>().z.rangeStart = GameObject.Find("Pointer").transform.position.z + 20.0f;

        GameObject.Find("RightRoadItems").GetComponent<SpaceItemsCreator>().Reset();
        GameObject.Find("LeftRoadItems").GetComponent<SpaceItemsCreator>().Reset();
    }

	public void OnBeforeGameOver(GameState.OnBeforeGameOver e)
	{
	
	}

	public void OnGameOver(GameState.OnGameOver e)
    {

        // Android shows the ad here, but the counter resets on every platform.
        if (adsCounter >= 3) {

            if (Application.platform == RuntimePlatform.Android)
            {
                GameObject.Find("MobileCore").GetComponent<MobileCoreHandler>().Show();
            }

            adsCounter = 0;
        
        }

        adsCounter++;  

        // The count is stored as a float and grows by 1 per game over. onMenuShown reads it for
        // the rate popup rules.
        PlayerPrefs.SetFloat("TotalGamePlayed", PlayerPrefs.GetFloat("TotalGamePlayed", 0.0f) + 1);

        // The lifetime score is updated before the score is logged to analytics.
        Score.SetLifeTimeScore();

        GoogleAnalyticsHandler.LogLifeTimeScore(Score.GetScore());



        // Sets the spawn start for the next run, before a restart resets the creators.
        GameObject.Find("RightRoadItems").GetComponent<SpaceItemsCreator>().z.rangeStart = 10.0f;
        GameObject.Find("LeftRoadItems").GetComponent<SpaceItemsCreator>().z.rangeStart = 10.0f;

        GameObject.Find("Pointer").GetComponent<CameraMove>().Stop(true);

        GoogleAnalyticsHandler.LogScore(Score.GetScore());
    }

    public void onMenuShown(UIManager.onMenuShown e)
    {
        if (e.menu == MenusHolder.Menu.GameOverMenu) {

            Score.UpdateGUIScore();

            Global.instance.GetComponent<ShareHandler>().Set();

            // The rate popup needs more than 7 games and a lifetime score above 90. The first
            // time, RatePopShown goes from 0 to 1. A second popup needs more than 50 games, a
            // score above 1000 and the flag at 1. For example, 51 games with a score of 1200 show
            // it again and set the flag to 20, after which neither branch can match.
            if (PlayerPrefs.GetFloat("TotalGamePlayed", 0.0f) > 7.0f && PlayerPrefs.GetInt("lifeTimeScore", 0) > 90)
            {
                if (PlayerPrefs.GetInt("RatePopShown", 0) == 0) {

                    UIManager.instance.ShowPopup(MenusHolder.Menu.RatePopup, null, true);

                    PlayerPrefs.SetInt("RatePopShown", 1);

                    BI.EventSimple("menu", "RatePopup");
                } else if (PlayerPrefs.GetFloat("TotalGamePlayed", 0.0f) > 50.0f && PlayerPrefs.GetInt("lifeTimeScore", 0) > 1000 && PlayerPrefs.GetInt("RatePopShown", 0) == 1) {
                    UIManager.instance.ShowPopup(MenusHolder.Menu.RatePopup, null, true);
                    PlayerPrefs.SetInt("RatePopShown", 20);

                    BI.EventSimple("menu", "RatePopup");
                }
            }
        }

        // Entering gameplay starts from a fresh score.
        if (e.menu == MenusHolder.Menu.GameplayMenu)
        {
            Score.Reset();
        }

        // Only these three menus are logged here. MainMenu is logged in Start and RatePopup above.
        switch(e.menu)
        {
            case MenusHolder.Menu.PauseMenu:
                BI.EventSimple("menu", "PauseMenu");
                break;
            case MenusHolder.Menu.SettingsMenu:
                BI.EventSimple("menu", "SettingsMenu");
                break;
            case MenusHolder.Menu.StatisticsMenu:
                BI.EventSimple("menu", "StatisticsMenu");
                break;
        }

    }

    /// <summary>
    /// The pointer is reset and the scene rebuilt here, before the restarted event. OnGameRestarted
    /// then sets the pointer moving with Play.
    /// </summary>
    public void OnBeforeGameRestarted(GameState.OnBeforeGameRestarted e)
    {
        GameObject.Find("Pointer").GetComponent<CameraMove>().Reset();
        Restart();
    }

    public void OnGameRestarted(GameState.OnGameRestarted e)
    {
        GameObject.Find("Pointer").GetComponent<CameraMove>().Play();
    }

	private void OnGamePaused(GameState.OnGamePaused e)
	{

	}

	/// <summary>
	/// Resets the run: road items, the pointer at the origin, the skybox, the player lane positions
	/// 0 and 1, and the player tweens. It then respawns the players and removes every object tagged
	/// boom.
	/// </summary>
	public void Restart()
    {
        GameObject.Find("LeftRoadItems").GetComponent<SpaceItemsCreator>().Reset();
        GameObject.Find("RightRoadItems").GetComponent<SpaceItemsCreator>().Reset();

        GameObject pointer = GameObject.Find("Pointer");
        pointer.transform.position = Vector3.zero;

        SkyBoxColorChanger.clear(true);

        GameObject.Find("Player").GetComponent<Player>().currentPos = 0;
        GameObject.Find("Player 2").GetComponent<Player>().currentPos = 1;

        GameObject.Find("Player").GetComponent<Player>().disableTween = false;
        GameObject.Find("Player 2").GetComponent<Player>().disableTween = false;

        iTween.Stop(GameObject.Find("Player"));
        iTween.Stop(GameObject.Find("Player 2"));

        // The coroutine is started by its name as a string, so renaming DestroyPlayer breaks this
        // call.
        StartCoroutine("DestroyPlayer");

        GameObject[] booms = GameObject.FindGameObjectsWithTag("boom");
        foreach (GameObject boom in booms)
        {
            Destroy(boom);
        }

        ShareHandler.SetCameraAngle();
    }

    private IEnumerator DestroyPlayer()
    {
		// Waits 0.1 seconds before swapping in new player objects from the pool.
		yield return new WaitForSeconds(0.1f);
        initPlayer("player 1", "Player", new Vector3(-0.6f, -0.1f, 0.04f));
        initPlayer("player 2", "Player 2", new Vector3(0.6f,-0.087f, -0.043f));
    }

    /// <summary>
    /// Gets the player's replacement from its pool of size 1 and attaches it to the pointer.
    /// localPosition is set after parenting, so the offset is relative to the pointer.
    /// </summary>
    public void initPlayer(string poolName, string newName, Vector3 position)
    {
        GameObject player = PoolManager.instance.DestroyFirstAndGetNext(poolName, 1, newName,
                                                                        position);
        player.transform.parent = GameObject.Find("Pointer").transform;
        player.transform.localPosition = position;

        player.GetComponent<Player>().MovePlayer(false);
    }

    void Update()
    {
        // Escape quits in the Paused, GameOver and Started states. The second check runs
        // separately and pauses the game when the canvas group is interactable and the state is
        // not Started.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameState.state == GameState.States.Paused || GameState.state == GameState.States.GameOver || GameState.state == GameState.States.Started)
            {
                Application.Quit();
            }

            if (UIManager.instance.IsCanvasGroupInteractable() && GameState.state != GameState.States.Started)
            {
                GameState.instance.PauseGame();
            }
        }
    }
}
