/*
 * Builds a menu from a prefab under the canvas at sibling index 9 and exposes its three toggles.
 * It shows or hides a marker child on the base-upgrade and ship-upgrade toggles. Opening and
 * closing the screen are logged on creation and in Destroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.Modes
{
    public class DownmenuRenderSettings : MonoBehaviour
    {
	    public Toggle leaderboad;
	    public Toggle bazaUpgrade;
	    public Toggle shipUpgrader;
    }
    public class DownmenuRender
    {
	    private DownmenuRenderSettings settings;

	    public DownmenuRender(GameObject prefab)
	    {
		    settings = UISystem.Form.Create(prefab, "Canvas").GetComponent<DownmenuRenderSettings>();
		    settings.gameObject.GetComponent<RectTransform>().SetSiblingIndex(9);
		    Helpers.Logger.Log.ShowScreen("mainload_opened");
	    }
	    
	    public Toggle OpenBaza => settings.bazaUpgrade;
	    public Toggle OpenLeaderboad => settings.leaderboad;
	    public Toggle OpenShipUpgrader => settings.shipUpgrader;
	    public void Destroy()
	    {
		    Helpers.Logger.Log.HideScreen("mainload_closed");
		    UnityEngine.Object.Destroy(settings.gameObject);
	    }

	    /// <summary>
	    /// These remember the last marker state, so the bubble sound plays only when a marker goes
	    /// from hidden to shown, not on repeated true calls.
	    /// </summary>
	    private bool showOpenBaza=false;
	    private bool showOpenUpShip=false;
	    
	    public void MarkerOpenBaza(bool show)
	    {
		    // Here the sound and the remembered state update before the null check, so they still
		    // run after settings has been destroyed.
		    if( show &&  !showOpenBaza)
				AudioController.Play("showbubblemarker");
		    showOpenBaza = show;
		    if(settings ==null)
				return;
		    settings.bazaUpgrade.gameObject.GetComponentInChildren<Marker>(true)?.gameObject.SetActive(show);
	    }
	    public void MarkerOpenUpShip(bool show)
	    {
		    if(settings ==null)
				return;
		   
		    if (show && !showOpenUpShip)
			    AudioController.Play("showbubblemarker");
		    showOpenUpShip = show;
		    settings.shipUpgrader.gameObject.GetComponentInChildren<Marker>(true)?.gameObject.SetActive(show);
	    }
    }
    
	public class Marker : MonoBehaviour{}
}
