// Stand-in for the AdLooper ad plug-in: each call only writes one line to the log saying what was asked.
using UnityEngine;

public class AdLooperAndroid
{
	public static void showXpromoAd(int id)
	{
		Debug.Log("AdLooperAndroid.showXpromoAd(" + id + ")");
	}

	public static void showAd(string placement, int id)
	{
		Debug.Log("AdLooperAndroid.showAd(\"" + placement + "\", " + id + ")");
	}

	public static void closeAd(bool value)
	{
		Debug.Log("AdLooperAndroid.closeAd(" + (value ? "true" : "false") + ")");
	}
}
