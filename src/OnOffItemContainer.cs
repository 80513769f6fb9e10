/*
 * Turns child i of this object on when entry i of the flag array is positive and off otherwise. It
 * also fades the whole group in or out, and blocks raycasts only while the group is shown.
 */
using UnityEngine;

public class OnOffItemContainer : MonoBehaviour
{
	public Transform container;
	private CanvasGroup cg;
	// Use this for initialization
	void Awake()
	{
		container = GetComponent<Transform>();
		cg = GetComponent<CanvasGroup>();
	}

	public void SetActiveItem(int[] cList)
	{
		for (int i = 0; i < cList.Length; i++) {
			if (cList[i] > 0) {
				container.GetChild(i).gameObject.SetActive(true);
			} else {
				container.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	public void SetVisibility(bool val)
	{
		if (val) {
			cg.alpha = 1;
			cg.blocksRaycasts = true;
		} else {
			cg.alpha = 0;
			cg.blocksRaycasts = false;
		}
	}
}
