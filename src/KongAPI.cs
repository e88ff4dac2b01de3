/*
 * Bridges to a score API on the hosting web page. Init asks the page script to call
 * OnKongregateAPILoaded back on the object named -KongAPI, and SubmitScore forwards calls only
 * after that callback has run.
 */
using UnityEngine;

public class KongAPI : MonoBehaviour
{
	private static string username = "Guest";
	private static string gameAuthToken = string.Empty;
	private static int userId = 0;
	private static bool isKongregate = false;
	
	public static void Init()
	{
		if (!isKongregate)
			Application.ExternalEval(
			  "if(typeof(kongregateUnitySupport) != 'undefined'){" +
			  " kongregateUnitySupport.initAPI('-KongAPI', 'OnKongregateAPILoaded');" +
			  "};"
			);
	}

	public void OnKongregateAPILoaded(string userInfoString)
	{
		isKongregate = true;
		// Expects the user id, name and token separated by '|'.
		string[] parts = userInfoString.Split("|"[0]);
		userId = int.Parse(parts[0]);
		username = parts[1];
		gameAuthToken = parts[2];

		Debug.Log("Kong API is loaded");
	}

	public static void SubmitScore(string stat, int score)
	{
		if (isKongregate) {
			Application.ExternalCall("kongregate.stats.submit", stat, score);
			Debug.Log("Stat:" + stat + " of value " + score + " was sent to Kong");
		}
	}
}
