/*
 * Pooled label that, once its cameras are set, sits on screen over a world point, pops in from
 * zero scale, fades out, drifts upward and hides itself after one second.
 */
using UnityEngine;
using System.Collections;

public class FloatingText : MonoBehaviour
{

	UILabel label;

	public Camera worldCam { get; set; }

	public Camera guiCam { get; set; }

	void Awake()
	{
		label = GetComponent<UILabel>();
	}
	
	public IEnumerator Spawn(string text, Vector3 target, float scaler = 1) 
	{		
		// find position from world coords to floattext layer
		Vector3 pos = worldCam.WorldToViewportPoint(target);
		// Both cameras share viewport space, so this places the text over the world point; z is
		// zeroed to keep it on the GUI plane.
		pos = guiCam.ViewportToWorldPoint(pos);
		pos.z = 0.0f;
		transform.position = pos;
		
		
        //store out current scale
        Vector3 scale = transform.localScale;
        //animate into place
        transform.localScale = Vector3.zero;
        
		label.text = text;
		
		// fade/float upwards
		TweenColor.Begin(gameObject, Random.Range(0.8f, 1.2f), new Color(1, 1, 1, 0));
		TweenScale.Begin(gameObject, 0.5f, scale).method = UITweener.Method.BackOut;
		yield return new WaitForSeconds(1.0f);
		gameObject.SetActive(false);
	}

	public Color color
	{
		get
		{
			return label.color;
		}
		set
		{
			label.color = value;
		}
	}

	void Update()
	{
		transform.Translate(Vector3.up * Time.deltaTime * 0.05f);
	}
}
