/*
 * Shows the star as enabled (star-e sprite) when active, otherwise disabled (star-d).
 */
using UnityEngine;

public class Star : BaseBehaviour
{
	public UnityEngine.UI.Image icon;

	public void SetActive (bool active)
	{
		if (active) {
			icon.sprite = Resources.Load<Sprite> ("Images/star-e");
		} else {
			icon.sprite = Resources.Load<Sprite> ("Images/star-d");
		}
	}
}
