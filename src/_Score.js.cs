/*
 * Counts points in static fields, writes them to UI Text objects found by name, and keeps best and
 * lifetime totals in PlayerPrefs. The static methods reach the component through Global.scripts,
 * while the new-record check uses the instance set in Start. highestScore is the threshold for the
 * new-record banner, 100000 when nothing is stored. AddPoint raises onScoreChanged after each
 * point; Reset prepares a new run.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public class onScoreChanged : GameEvent { }

    public string gamePlayScore;
    public string GameOverScore;
    public string GameOverHighestScore;
    public GameObject NewRecordTextGameObject;

    private GameObject gamePlayScoreObject;
    private GameObject GameOverScoreObject;
    private GameObject GameOverHighestScoreObject;

    /// <summary>
    /// Static, so the count is shared across scene objects and survives until Reset sets it to 0.
    /// </summary>
    private static int score;
    private static int highScore;
    private int highestScore;
    /// <summary>
    /// Set when the banner is shown, so it is shown at most once per run until Reset clears it.
    /// </summary>
    private bool scoreRecrod;

    public string scoreText = "Score: ";
    public string highestTextObject = "Best Score: ";


    private static Score instance = null;

    void Start()
    {
        instance = this;

    	// GetHeighestScore also saves the current score as the best if it is higher.
    	instance.highestScore = Score.GetHeighestScore();
    	if (instance.highestScore == 0)
        {
            instance.highestScore = 100000;
    	}
    }

    void Update()
    {

    }

    /// <summary>
    /// Zeroes the score, refreshes its text, reloads the record threshold, moves the banner back to
    /// its fixed start position and clears the shown flag.
    /// </summary>
    public static void Reset ()
    {
        score = 0;

        Score s = Global.scripts.GetComponent<Score>();
        if (s.gamePlayScoreObject == null)
            s.gamePlayScoreObject = GameObject.Find(s.gamePlayScore);

        SetText(s.gamePlayScoreObject, string.Empty + score);

        // score is 0 at this point, so GetHeighestScore only reads the stored best.
        instance.highestScore = Score.GetHeighestScore();
        // With no stored best, the threshold stays 100000, as in Start.
        if (instance.highestScore == 0)
            instance.highestScore = 100000;
        s.NewRecordTextGameObject.transform.position = new Vector3(0, -5, -55);
        instance.scoreRecrod = false;
    }

    private static void SetText(GameObject gameObject, string txt)
    {
        Text t = gameObject.GetComponent<Text>();
        t.text = txt;
    }

    public static GameObject GetScoreGameObject(GameObject gameObject, string scoreName)
    {
		if (gameObject == null)
            gameObject = GameObject.Find(scoreName);

        return gameObject;
    }

    public static void AddPoint()
    {
        score++;

        Score s = Global.scripts.GetComponent<Score>();
        if (s.gamePlayScoreObject == null)
            s.gamePlayScoreObject = GameObject.Find(s.gamePlayScore);

        SetText(s.gamePlayScoreObject, string.Empty + score);



        // Example: stored best 12, so the banner appears when the score reaches 13 and not again
        // at 14.
        if (Score.score > instance.highestScore && !Score.instance.scoreRecrod)
        {
            
            Score.instance.scoreRecrod = true;

            // Subtracting (0, -5.5, -7) places the banner 5.5 up and 7 along z from "Pointer"; the
            // tween then lowers it by 3.8 over 1 second and calls onBestScoreMoveInCompleted.
            s.NewRecordTextGameObject.transform.position = GameObject.Find("Pointer").transform.position - new Vector3(0,-5.5f,-7);
            iTween.MoveBy(s.NewRecordTextGameObject, iTween.Hash(
                                                         "islocal", false,
                                                         "space", Space.Self,
                                                         "y", -3.8,
                                                         "time", 1,
                                                         "oncomplete", "onBestScoreMoveInCompleted",
                                                         "oncompletetarget", instance.gameObject));
        }

        Events.instance.Raise(new onScoreChanged());
    }

    /// <summary>
    /// Second stage of the banner: after a 1 second delay it drifts 15 along -z over 20 seconds at
    /// an even speed.
    /// </summary>
    public void onBestScoreMoveInCompleted()
    {
        Score s = Global.scripts.GetComponent<Score>();
        iTween.MoveBy(s.NewRecordTextGameObject, iTween.Hash(
            "islocal", false,
            "space", Space.Self,
            "easetype", "linear",
            "z", -15,
            "time", 20,
            "delay", 1f));
    }

    /// <summary>
    /// Adds this run's score to the stored total, so calling it twice in one run counts the run
    /// twice.
    /// </summary>
    public static void SetLifeTimeScore ()
    {
        int lifeTimeScore = PlayerPrefs.GetInt("lifeTimeScore", 0);
        lifeTimeScore = lifeTimeScore + score;
        PlayerPrefs.SetInt("lifeTimeScore", lifeTimeScore);
    }

    public static int GetScore()
    {
        return score;
    }

    /// <summary>
    /// Only reads the stored best, while GetHeighestScore can also write it.
    /// </summary>
    public static int GetTopScore()
    {
        return PlayerPrefs.GetInt("Highest Score", 0);
    }

    public static int GetHeighestScore()
    {
        int hScore = PlayerPrefs.GetInt("Highest Score", 0);
        if (Score.score > hScore) {
            PlayerPrefs.SetInt("Highest Score", Score.score);
            hScore = Score.score;
        }

        return hScore;
    }

    public static void UpdateGUIScore ()
    {
        Score s = Global.scripts.GetComponent<Score>();

        // An empty name skips that field, so either game-over text can be left out.
        if (s.GameOverScore != string.Empty)
        {
            if (s.GameOverScoreObject == null)
                s.GameOverScoreObject = GameObject.Find(s.GameOverScore);

            SetText(s.GameOverScoreObject, s.scoreText + " " + Score.score);
        }

        if (s.GameOverHighestScore != string.Empty)
        {
            if (s.GameOverHighestScoreObject == null)
                s.GameOverHighestScoreObject = GameObject.Find(s.GameOverHighestScore);

            // Through GetHeighestScore, showing this text also saves the current score as the best
            // if it is higher.
            SetText(s.GameOverHighestScoreObject, s.highestTextObject + " " + Score.GetHeighestScore());
        }
    }
}
