/*
 * Shows the button only while OfferWall.instance exists and reports it visible; the check runs
 * every frame, and the button is toggled only when visibility changes.
 */
using UnityEngine;

[System.Serializable]
public class OfferWall_OpenButton : MonoBehaviour {

	public GameObject button = null;

	public virtual void Start()
	{
		button.SetActive(false);
	}
	public virtual void Update()
	{
		bool visible = false;
		if (OfferWall.instance && OfferWall.instance.IsOpenButtonVisible())
		{
			visible = true;
		}

		if (visible != button.activeSelf)
		{
			button.SetActive(visible);
		}
	}
}
