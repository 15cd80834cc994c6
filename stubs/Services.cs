// Stand-ins for the outside services: the BI reporting (Zaltarex.Reporting.BI), Google Analytics
// (GoogleAnalyticsHandler) and the MobileCore ad network (MobileCoreHandler). Each logs what it would
// send or show. PathologicalGames and Spine.Unity are only named by usings: a namespace needs a type.
using UnityEngine;

namespace Zaltarex.Reporting
{
	public static class BI
	{
		public static void EventSimple(string category, string value)
		{
			Debug.Log("BI: " + category + " " + value);
		}
	}
}

namespace PathologicalGames
{
	internal class Placeholder { }
}

namespace Spine.Unity
{
	internal class Placeholder { }
}

public static class GoogleAnalyticsHandler
{
	public static void StartSession()
	{
		Debug.Log("Analytics: session started");
	}

	public static void LogScore(int score)
	{
		Debug.Log("Analytics: score " + score);
	}

	public static void LogLifeTimeScore(int score)
	{
		Debug.Log("Analytics: lifetime score " + score);
	}
}

public class MobileCoreHandler : MonoBehaviour
{
	public void init()
	{
		Debug.Log("Ads: init");
	}

	public void Show()
	{
		Debug.Log("Ads: show");
	}
}
