/*
 * Steps the main camera's skybox tint through skyboxColors as the score passes each threshold in
 * scores, either instantly or through a named iTween value tween whose updates write the tint.
 * lastTweenColor follows the displayed colour so a new tween starts from whatever is on screen,
 * and currentColor holds the latest target. The static methods all go through instance, which
 * Awake sets.
 */
using UnityEngine;
using System.Collections;

public class SkyBoxColorChanger : MonoBehaviour {

	public static SkyBoxColorChanger instance;

	public Color [] skyboxColors;
	public int [] scores;



	public bool loopColors = true;
	public bool tween = true;
	
	public float tweenTime = 6;

	private int colorIndex;
	private int scoreJump = -1;
	private Color currentColor;
	private Color lastTweenColor;

	private int nextScore;
	private int scoreIndex;

	private bool hasListener = false;


	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {

		// Subscribes to score changes only when thresholds exist; hasListener records this so
		// clear can re-subscribe without adding a second listener.
		if(instance.scores.Length > 0)
		{
			Events.instance.AddListener<Score.onScoreChanged>(onScoreChanged);
			instance.hasListener = true;
		}

		if(instance.skyboxColors.Length > 0)
		{
			instance.currentColor = instance.skyboxColors[0];
			instance.lastTweenColor = instance.currentColor;
		}

		if(scores.Length > 0)
		{
			instance.nextScore = scores[instance.scoreIndex];
		}



		setDefault(false);
	}





	public static void setSkyboxColors(Color[] colors)
	{
		instance.skyboxColors = colors;

		instance.currentColor = instance.skyboxColors[0];
		instance.lastTweenColor = instance.currentColor;

	}




	public static void setScores(int[] scores)
	{
		instance.scores = scores;
		instance.nextScore = scores[instance.scoreIndex ];
		
	}


	public static void clear(bool tween)
	{
		instance.scoreIndex = 0;
		// Needs a non-empty scores array.
		instance.nextScore = instance.scores[instance.scoreIndex];
		setDefault(tween);
		if(instance.hasListener == false)
		{
			Events.instance.AddListener<Score.onScoreChanged>(onScoreChanged);
			instance.hasListener = true;
		}

	}

	public static void setDefault(bool tween)
	{
		if(instance.skyboxColors.Length > 0)
		{
			changeColor(instance.currentColor, instance.skyboxColors[0], tween, 1);
			instance.colorIndex = 0;
		}
	}


	private static void onScoreChanged(Score.onScoreChanged e)
	{
		if(instance.skyboxColors.Length == 0)
			return;

		// Example with scores {10, 20} and three colours: reaching 10 moves nextScore to 20 and
		// tints to colour 1; reaching 20 unsubscribes and tints to colour 2. Each event advances
		// at most one threshold, so a jump past both moves only one colour.
		if((Score.GetScore() >= instance.nextScore))
		{

			if(instance.scoreJump == -1)
			{
				if(instance.scoreIndex < instance.scores.Length - 1)
				{
					instance.nextScore = instance.scores[instance.scoreIndex+1];
					instance.scoreIndex++;
				}
				else
				{
					Events.instance.RemoveListener<Score.onScoreChanged>(onScoreChanged);
					instance.hasListener = false;
				}
			}
				
			nextColor(instance.tween);
		}
	}

	public static void nextColor(bool tween)
	{
		
		if(instance.colorIndex < instance.skyboxColors.Length - 1)
		{
			
			changeColor(instance.skyboxColors[instance.colorIndex],instance.skyboxColors[instance.colorIndex + 1], tween);

			instance.colorIndex += 1;
		}
		else
		{
			// Without looping the last colour stays and colorIndex is left at the end.
			if(instance.loopColors)
			{
				instance.colorIndex = 0;
				
				// Wrapping goes back to the first colour.
				changeColor(instance.currentColor, instance.skyboxColors[instance.colorIndex], tween);
			}
		}
	}
	
	public static void changeColor(Color fromColor, Color toColor, bool tween)
	{
		changeColor(fromColor, toColor, tween, instance.tweenTime);
	}

	public static void changeColor(Color fromColor, Color toColor, bool tween, float time)
	{
		if(tween)
		{
			// fromColor is not used here; the tween starts from lastTweenColor so an interrupted
			// tween continues from the displayed colour.
			instance.tweenColor(instance.lastTweenColor, toColor, time);
		}
		else
		{
			Camera.main.GetComponent<Skybox>().material.SetColor("_Tint", toColor);
		}
		
		instance.currentColor = toColor;
	}
	
	
	private void tweenColor(Color fromColor, Color toColor, float time)
	{
		// Stopping the previous tween first keeps a single skybox tween running; ignoretimescale
		// lets it run while time is scaled to zero.
		iTween.StopByName("SkyBoxColor");
		
		Hashtable ht = new Hashtable();
		ht.Add("name","SkyBoxColor");
		ht.Add("from",fromColor);
		ht.Add("to",toColor);
		ht.Add("time",time);
		ht.Add("onupdate","OnColorUpdated");
		ht.Add("ignoretimescale", true);
		iTween.ValueTo(gameObject, ht);
	}
	
	
	
	
	private void OnColorUpdated(Color color)
	{
		instance.lastTweenColor = color;
		
		Camera.main.GetComponent<Skybox>().material.SetColor("_Tint", color);
	}

}
