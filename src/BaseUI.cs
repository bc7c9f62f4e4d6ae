/*
 * Once config, a market window and UI_Upgrades all allow it, waits one second and then until
 * UI_Ingame is visible, hides it and opens the market window.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BaseUI : MonoBehaviour
{
	public GameObject marketWindow;

	// Use this for initialization
	public virtual IEnumerator Start()
	{
		if( GameConfig.GetConfigValueAsBool("ShowIAPMarketOnStart") && marketWindow && UI_Upgrades.CanShowFreeBonusItemInfo() )
		{
			yield return new WaitForSeconds(1.0f);
			while( !UI_Ingame.IsVisible() )
				yield return null;
			
			UI_Ingame.Hide();
			
			// Show market
			marketWindow.SetActive(true);
		}
	}
	
}
