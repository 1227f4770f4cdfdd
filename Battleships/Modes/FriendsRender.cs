/*
 * Controls a friends panel that embeds a LeaderboardRender built on its modelLeaderboad child. One
 * constructor instantiates a prefab under a named canvas; the other wraps an existing object. Both
 * make the close button call Hide, which deactivates the panel, logs the screen as hidden and
 * raises onClose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.Modes
{
    public class FriendsRenderSettings : MonoBehaviour
    {
        public Button closeButon;
        public Button inviteFriend;
        public Button inviteFriendFB;
        public Text processing;
        public GameObject modelLeaderboad;
    }

    public class FriendsRender
    {
	    private FriendsRenderSettings settings;
	    private LeaderboardRender leaderboad;
	    public Action onClose;

	    public Button InviteFriend => settings.inviteFriend;
	    public Button InviteFriendFB =>  settings.inviteFriendFB;
	    
	    public FriendsRender(GameObject prefab, string canvas = "Canvas")
	    {
		    settings = UISystem.Form.Create(prefab, canvas).GetComponent<FriendsRenderSettings>();
		    leaderboad = new LeaderboardRender(settings.modelLeaderboad);
		    settings.closeButon.onClick.AddListener(Hide);
	    }

	    public FriendsRender(GameObject model)
	    {
		    settings = model.GetComponent<FriendsRenderSettings>();
		    leaderboad = new LeaderboardRender(settings.modelLeaderboad);
		    settings.closeButon.onClick.AddListener(Hide);
	    }

	    /// <summary>
	    /// The embedded board is destroyed first, which also clears the main camera's target
	    /// texture when dust rendering is on.
	    /// </summary>
	    public void Destroy()
	    {
		    leaderboad.Destroy();
		    GameObject.Destroy(settings.gameObject);
		    Helpers.Logger.Log.HideScreen("friends");
	    }

	    /// <summary>
	    /// Swaps both invite buttons for the processing text; HideProcessingInvite restores them.
	    /// </summary>
	    public void ShowProcessingInvite()
	    {
		    InviteFriend.gameObject.SetActive(false);
		    InviteFriendFB.gameObject.SetActive(false);
		    settings.processing.gameObject.SetActive(true);
	    }
	    
	    public void HideProcessingInvite()
	    {
		    InviteFriend.gameObject.SetActive(true);
		    InviteFriendFB.gameObject.SetActive(true);
		    settings.processing.gameObject.SetActive(false);
	    }

	    public void Show(List<LeaderboardRender.Row> friends, LeaderboardRender.Row player)
	    {
		    Show();
		    // An oldPositions of 0 turns off the climb animation, and a countEmptyRows of 0 adds
		    // no blank rows.
		    leaderboad.SetRows(friends,player,0,0);
	    }
	    
	    public void Show()
	    {
		    settings.gameObject.SetActive(true);
		    settings.closeButon.gameObject.SetActive(true);
		    Helpers.Logger.Log.ShowScreen("friends");
	    }

	    public void Hide()
	    {
		    settings.gameObject.SetActive(false);
		    settings.closeButon.gameObject.SetActive(false);
		    Helpers.Logger.Log.HideScreen("friends");
		    onClose?.Invoke();
	    }
    }
}
