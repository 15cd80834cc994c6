/*
 * Sets up a share panel with two buttons, toggles the panel open and closed with iTween, and
 * shares a PNG of the panel's render texture with text built from the scores. Set must run first;
 * it finds the panel objects by name and replaces the runtime click listeners, so calling it again
 * does not stack them. On share, the image is read from the RawImage's RenderTexture, written to
 * persistentDataPath, reported as a BI event and, outside the editor, sent through an Android
 * ACTION_SEND intent. The panel tweens ignore the time scale, so they still play while the game is
 * paused.
 */
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

/// <summary>
/// Unity adds a Button to the object when this component is added, if it has none.
/// </summary>
[RequireComponent(typeof(Button))]

public class ShareHandler : MonoBehaviour {
    public static ShareHandler instance;
    [HideInInspector]
    public Texture2D texture2D;

    public string ShareMenuName = "ShareMenu";
    public string ShareImageName = "ShareImage";
    public string ShareMenuTextName = "ShareMenuText";
    public string ShareMenuButtonName = "ShareMenubutton";
    public string ShareMenuScreenshotButtonName = "ShareScreenshotButton";

    public float transitionTime = 0.3f;

    public Camera camera;
    public string screenshotName = "Screenshot";
    /// <summary>
    /// OpenShareMenu replaces {SCORE} with the current score and {TOP_SCORE} with the stored best.
    /// </summary>
    public string shareText = "I just scored {SCORE} on Jungle Run, my top is {TOP_SCORE}, {LINK} ";
    public RenderTexture renderTexture;

    public int rotation = 10;

    /// <summary>
    /// isOpened picks which way shareButtonClicked moves the panel; the saved position is where a
    /// close returns it.
    /// </summary>
    bool isOpened;
    float screenPositionX;
    float screenPositionY;

    [System.Serializable]
    public class Positions {
        public Vector3 position;
        public Vector3 rotation;
    }

    public Positions[] positions;


    void Awake () {
        instance = this;
    }

    // Use this for initialization
    void Start () {
	
	}

    public static void SetCameraAngle ()
    {
        // Random.Range with int arguments excludes its maximum, so any entry can be picked;
        // positions must not be empty, since an empty array makes the index 0 out of range.
        int rand = UnityEngine.Random.Range(0, instance.positions.Length);
        instance.camera.transform.localPosition = instance.positions[rand].position;
        instance.camera.transform.eulerAngles = instance.positions[rand].rotation;
    }

    public void Set ()
    {
        GameObject shareMenu = GameObject.Find(ShareMenuName);
        GameObject shareMenuText = GameObject.Find(ShareMenuTextName);
        GameObject shareMenuButton = GameObject.Find(ShareMenuButtonName);
        GameObject shareMenuScreenshotButton = GameObject.Find(ShareMenuScreenshotButtonName);


        shareMenuText.GetComponent<Text>().text = "I Just\nScored\n" + Score.GetScore();
        shareMenu.transform.eulerAngles = new Vector3(0, 0, rotation);

        // RemoveAllListeners clears only the listeners added from script, not those set in the
        // inspector.
        shareMenuButton.GetComponent<Button>().onClick.RemoveAllListeners();
        shareMenuButton.GetComponent<Button>().onClick.AddListener(delegate {
            shareButtonClicked();
        });

        shareMenuScreenshotButton.GetComponent<Button>().onClick.RemoveAllListeners();
        shareMenuScreenshotButton.GetComponent<Button>().onClick.AddListener(delegate {
            OpenShareMenu();
        });
    }

	public void OpenShareMenu () { 
        // The RawImage's texture must be a RenderTexture; otherwise the as cast yields null and
        // reading its size fails.
        RenderTexture context = GameObject.Find(ShareImageName).GetComponent<RawImage>().texture as RenderTexture;

        // ReadPixels copies from whichever RenderTexture is active, so this has to be set before
        // the read.
        RenderTexture.active = context;
        // RGB24 drops alpha. A new Texture2D is created on every share, and the last one destroyed.
        Destroy(texture2D);
        texture2D = new Texture2D(context.width, context.height, TextureFormat.RGB24, false);
        texture2D.ReadPixels(new Rect(0, 0, context.width, context.height), 0, 0);
        texture2D.Apply();

        byte[] bytes = texture2D.EncodeToPNG();
        // The same file name is used on every share, so each share overwrites the last image.
        var path = System.IO.Path.Combine(Application.persistentDataPath, screenshotName + ".png");

        // save file to path
        System.IO.File.WriteAllBytes(path, bytes);

        string text = shareText.Replace("{SCORE}", Score.GetScore().ToString());
        text = text.Replace("{TOP_SCORE}", Score.GetTopScore().ToString());

        // Reported before the editor check, so it is also sent when running in the editor.
        Zaltarex.Reporting.BI.EventSimple("buttonclick", "share");

        // share file
        if (!Application.isEditor) {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + path);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

            // The same text goes in as both message body and subject.
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), text);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            // The share intent is started from Unity's current activity.
            currentActivity.Call("startActivity", intentObject);
        }
    }

    /// <summary>
    /// Toggles the panel: opening rotates it to 0, scales it to 0.8 and moves it to its local
    /// origin; closing rotates it back to the rotation field, scales it to 0.4 and returns it to
    /// the saved position. isOpened flips at once, not when the tweens finish.
    /// </summary>
    public void shareButtonClicked ()
    {
        if (isOpened)
        {
            iTween.RotateTo(GameObject.Find(ShareMenuName), iTween.Hash(
                "z", rotation,
                "ignoretimescale", true,
                "time", transitionTime));

            iTween.ScaleTo(GameObject.Find(ShareMenuName), iTween.Hash(
                "x", 0.4,
                "y", 0.4,
                "ignoretimescale", true,
                "time", transitionTime));


            iTween.MoveTo(GameObject.Find(ShareMenuName), iTween.Hash("x", screenPositionX,
                "y", screenPositionY, "isLocal", true,
                "ignoretimescale", true,
                "time", transitionTime));


            iTween.RotateTo(GameObject.Find("ShareScreenshotButton"), iTween.Hash(
                "z", -10,
                "ignoretimescale", true,
                "isLocal", true,
                "time", transitionTime));
        }
        else 
        {
            // The position is saved only on opening, so closing returns the panel to where it was
            // just before that opening.
            screenPositionX = GameObject.Find(ShareMenuName).transform.localPosition.x;
            screenPositionY = GameObject.Find(ShareMenuName).transform.localPosition.y;

            iTween.RotateTo(GameObject.Find(ShareMenuName), iTween.Hash(
                "z", 0,
                "ignoretimescale", true,
                "time", transitionTime));

            iTween.ScaleTo(GameObject.Find(ShareMenuName), iTween.Hash(
                "x", 0.8,
                "y", 0.8,
                "ignoretimescale", true,
                "time", transitionTime));

            iTween.MoveTo(GameObject.Find(ShareMenuName), iTween.Hash("x", 0, 
                "y", 0, "isLocal", true, 
                "ignoretimescale", true,
                "time", transitionTime));

            iTween.RotateTo(GameObject.Find("ShareScreenshotButton"), iTween.Hash(
                "z", 0, 
                "isLocal", true,
                "ignoretimescale", true,
                "time", transitionTime));
        }

        isOpened = !isOpened;
    }
}
