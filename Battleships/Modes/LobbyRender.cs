/*
 * Builds the lobby screen under the canvas and wraps its child objects in a LeaderboardRender, a
 * FriendsRender and an AchievmentsRender. The friends button hides the leaderboard and itself, and
 * closing the friends panel brings both back through Friends.onClose. Show and Hide toggle the
 * lobby object. Mute(true) plays the two ambient sounds at 0.5; false stops them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.Modes
{
    public class LobbyRenderSettings : MonoBehaviour
    {
        public Button startFight;
        public Button achievments;
        public Button friends;
        public Button googlegame;
        public GameObject prefabLeaderboad;
        public GameObject prefabFriends;
        public GameObject prefabAchievments;
    }
    public class LobbyRender
    {
	    private LobbyRenderSettings settings;
	    public LeaderboardRender Leaderboard { get; private set; }
	    public FriendsRender Friends { get; private set; }
	    public AchievmentsRender Achievments{ get; private set; }
	    public RectTransform Root{ get; private set; }
	    public Button StartFight => settings.startFight;
	    public Button AchievmentButton => settings.achievments;
	    public Button FriendButton => settings.friends;
	    public Button GoogleGame => settings.googlegame;

	    public LobbyRender(GameObject prefab)
	    {
		    settings = UISystem.Form.Create(prefab, "Canvas").GetComponent<LobbyRenderSettings>();
		    Root = settings.GetComponent<RectTransform>();
		    Leaderboard = new LeaderboardRender(settings.prefabLeaderboad);
		    Friends = new FriendsRender(settings.prefabFriends);
		    Achievments = new AchievmentsRender(settings.prefabAchievments);
		    // Assigning this replaces any earlier onClose. Hide raises it, including when the
		    // friends close button calls Hide.
		    Friends.onClose = () =>
		                      {
			                      settings.friends.gameObject.SetActive(true);
			                      Leaderboard.Show();
		                      };
			
		    settings.friends.onClick.AddListener(() =>
		    {
			    Leaderboard.Hide();
			    settings.friends.gameObject.SetActive(false);
		    });
	    }

	    /// <summary>
	    /// Destroys the lobby object first. Then the leaderboard and friends renders run their own
	    /// teardown, which logs their screens as hidden and, with dust rendering on, clears the
	    /// camera target.
	    /// </summary>
	    public void Destroy()
	    {
		    GameObject.Destroy(settings.gameObject);
		    Leaderboard.Destroy();
		    Friends.Destroy();
	    }

	    public void Show()
	    {
		    settings.gameObject.SetActive(true);
	    }
	    
	    public void Hide()
	    {
		    settings.gameObject.SetActive(false);
	    }
	    
	    public void Mute(bool enable)
	    {
		    if (enable)
		    {
			    AudioController.Play("ambientTavern",0.5f);
			    AudioController.Play("ambientPirates",0.5f);
		    }
		    else
		    {
			    AudioController.Stop("ambientTavern");
			    AudioController.Stop("ambientPirates");
		    }
	    }
    }
}
