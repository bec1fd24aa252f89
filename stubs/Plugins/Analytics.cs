// Stand-in for the Google Universal Analytics wrapper (Analytics.gua): records the hits it is sent.
using System.Collections.Generic;

public class GoogleUniversalAnalytics
{
	public struct Hit { public string category, action, label; public int value; }
	public readonly List<Hit> hits = new List<Hit>();

	public void sendEventHit(string eventCategory, string eventAction, string eventLabel = null, int eventValue = -1)
	{
		hits.Add(new Hit { category = eventCategory, action = eventAction, label = eventLabel, value = eventValue });
	}
}

public static class Analytics
{
	public static GoogleUniversalAnalytics gua = new GoogleUniversalAnalytics();
}
