/*
 * Clicking opens the configured address in a new browser window through page JavaScript.
 */
using UnityEngine;

public class HUDAdvertButton : MonoBehaviour 
{
	public string m_url = "http://www.advert-game.example";

	public void OnClick()
	{
		// Backslashes are doubled before quotes are escaped, so the address stays inside the
		// single-quoted script string.
		string safeUrl = (m_url ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
		Application.ExternalEval( "window.open('" + safeUrl + "','Sample Game')" );
	}
}
