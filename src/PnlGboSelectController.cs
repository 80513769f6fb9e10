/*
 * Slides the panel horizontally with LeanTween over 0.3 s: showing moves it to x = 58, hiding to x
 * = -58, keeping its current y. Start must run first, since it sets rect and slideTime.
 */
using UnityEngine;

public class PnlGboSelectController : MonoBehaviour 
{
	RectTransform rect;
	float slideTime;

	// Use this for initialization
	void Start () 
	{
		slideTime = 0.3f;
		rect = this.gameObject.GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void ShowOrHidePanel(bool val)
	{
		if (val)
		{
			LeanTween.move(rect, new Vector3(58, rect.anchoredPosition.y, 0), slideTime)
				.setEase(LeanTweenType.linear);
		}
		else
		{
			LeanTween.move(rect, new Vector3(-58, rect.anchoredPosition.y, 0), slideTime)
				.setEase(LeanTweenType.linear); 
		}
	}
}
