/*
 * Pools floating-text popups. Awake fills a list of 150 inactive copies of the template and gives
 * each one the GUI and main cameras. Each spawn takes the next inactive entry in round-robin
 * order, then scales, colours and activates it and runs its Spawn coroutine, which deactivates it
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDFloatingTextManager : MonoBehaviour
{
	
	// inspector
	public FloatingText m_floatingText;
	
	// internal
	Camera guiCam;
	Camera worldCam;
	List<FloatingText> floatingCache;
	int cacheIndex = 0;
	int cacheSize = 150;
	int lastUsed;
	Vector3 defaultScale;
	
	void Awake()
	{
		// The GUI camera is the one that renders this object's layer.
		guiCam = NGUITools.FindCameraForLayer(gameObject.layer);
		worldCam = Camera.main;
		
		// make an FTO object pool, for resuablility and performance.
		floatingCache = new List<FloatingText>(cacheSize);
		for(int i = 0; i < cacheSize; ++i) {
			floatingCache.Add( CreateText() );
		}
		
		// store deafults for scaling
		defaultScale = m_floatingText.transform.localScale;
	}
	
	FloatingText CreateText()
	{
		GameObject o = NGUITools.AddChild(gameObject, m_floatingText.gameObject);
		FloatingText text = o.GetComponent<FloatingText>();
		
		text.guiCam = guiCam;
		text.worldCam = worldCam;
		o.transform.localScale = defaultScale;
		o.SetActive(false);
		
		return text;
	}
	
	public FloatingText GetNextObjectInCache()
	{
		FloatingText foundObject = null;
		for(int i = 0; i < cacheSize; ++i) 
		{
			foundObject = floatingCache[cacheIndex];
			if(!foundObject.gameObject.activeSelf) {
				break;
			}
			cacheIndex = (cacheIndex + 1) % cacheSize;
		}
		
		// After a full lap finds no inactive entry, the editor is paused, a new entry is appended
		// and cacheSize grows so the modulo covers it.
		if(foundObject.gameObject.activeSelf) {
			Debug.LogWarning ("Spawn  exceeds cache size of " + cacheSize + "! Increasing Cache Size.", foundObject);
			Debug.Break ();
			foundObject = CreateText();
			floatingCache.Add(foundObject);
			cacheSize++;
		}
		
		// next turn we will use the next one in sequence if this last one is still active
		cacheIndex = (cacheIndex+1)%cacheSize;
		
		return foundObject;
	}
	
	protected float GetScoreFactor(int score, out Color col)
	{
		// For example, 1,500 gives green with factor 2, which draws the popup at twice the default
		// scale.
		if(score > 9999) {
			col = Color.yellow;
			return 3;
		}
		else if(score > 999) {
			col = Color.green;
			return 2;
		}
		else if(score > 99) {
			col = Color.white;
			return 1;
		}
		else {
			col = Color.grey;
			return 0.5f;
		}
	}
	
	public void SpawnScore(int score, Vector3 position)
	{	
	
	// depending on score, multiple by factors
		Color col;
		float factor =  GetScoreFactor(score, out col);
		
		// spawn text
		SpawnText( score.ToString("n0"), position, col, factor);
	}
	
	public void SpawnText(string text, Vector3 position, float size = 1)
	{
		SpawnText(text, position, Color.white, size);
	}
	
	public void SpawnText(string text, Vector3 position, Color col, float size = 1)
	{
		// Spawns are dropped while the manager is disabled or hidden, as it is when the HUD is
		// off.
		if(!enabled || !gameObject.activeInHierarchy) {
			return;
		}
		FloatingText floatText = GetNextObjectInCache();
		floatText.transform.localScale = defaultScale * size;
		floatText.color = col;
		floatText.gameObject.SetActive(true);
		// The coroutine runs on this manager, which stays active while its child texts come and
		// go.
		StartCoroutine( floatText.Spawn(text, position, size) );
	}
}
