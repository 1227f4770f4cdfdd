/*
 * Renders a leaderboard from a prefab or an existing object. SetRows rebuilds the row objects
 * relative to the current player, picks a prefab for each row, wires the attack and nickname
 * buttons, animates the player's old-position badge after a climb, pads the list with blank rows
 * and scrolls to the player. Attackable rows shine and report through AttackAtPlayer. With
 * renderDust set, the main camera renders into dustRT while the board exists, and Destroy undoes
 * this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Battleships.Modes
{
    public class LeaderboardRenderSetings : MonoBehaviour 
    {
        public GameObject rowEnemy;
        public GameObject rowPlayer;
        public GameObject rowDeactivate;
        public UnityEngine.UI.ScrollRect scrollRect;
        public Transform contentList;
        public RenderTexture dustRT; 
        public bool renderDust = false;
        /// <summary>
        /// Places above the player that count as attackable; with 3, a player at 10 can attack
        /// positions 7 to 9.
        /// </summary>
        public int countPositionCanAttack = 3;
    }

    public class LeaderboardRender
    {
	    /// <summary>
	    /// Position is the rank that SetRows compares with the current player's position.
	    /// </summary>
	    [Serializable]
	    public class Row
	    {
		    public string idUser;
		    public int position;
		    public int score;
		    public string namePlayer;
		    public bool friend;
	    }
	    
	    private LeaderboardRenderSetings settings;
	    private TaskManager.Task lerpPosition;
	    /// <summary>
	    /// Every row object created by SetRows and EmptyRow, blank ones included.
	    /// </summary>
	    private List<LeaderboardRowSettings> RowsRender = new List<LeaderboardRowSettings>();

	    public RectTransform Root { get; private set; }

		public Action<string, string> AttackAtPlayer { get; set; }
		public event Action onCallChangeNickname;

	    public LeaderboardRender(GameObject prefab, string canvasName = "Canvas")
	    {
		    settings = UISystem.Form.Create(prefab, canvasName).GetComponent<LeaderboardRenderSetings>();
		    Root = settings.GetComponent<RectTransform>();
		    settings.gameObject.GetComponent<RectTransform>().SetAsLastSibling();
		    if (settings.renderDust)
		    {
			    UnityEngine.Camera.main.targetTexture = settings.dustRT;
			    Helpers.HierarchyHelpers.FindGameObject(UnityEngine.Camera.main.gameObject,"DustForLeaderboad", true,true).SetActive(true);
		    }
	    }
	    
	    public LeaderboardRender(GameObject model)
	    {
		    settings = model.GetComponent<LeaderboardRenderSetings>();
		    Root = settings.GetComponent<RectTransform>();
		    if (settings.renderDust)
		    {
			    UnityEngine.Camera.main.targetTexture = settings.dustRT;
			    Helpers.HierarchyHelpers.FindGameObject(UnityEngine.Camera.main.gameObject,"DustForLeaderboad", true,true).SetActive(true);
		    }
	    }

	    public void Destroy()
	    {
		    lerpPosition?.Stop();
		    lerpPosition = null;
		    if (settings.renderDust)
		    {
			    Helpers.HierarchyHelpers.FindGameObject(UnityEngine.Camera.main.gameObject,"DustForLeaderboad", true,true).gameObject.SetActive(false);
			    UnityEngine.Camera.main.targetTexture = null;
		    }
		    RowsRender?.Clear();
		    GameObject.Destroy(settings.gameObject);
		    Helpers.Logger.Log.HideScreen("lb");
	    }
	    public void Show()
	    {
		    settings.gameObject.SetActive(true);
		    Helpers.Logger.Log.ShowScreen("lb");
	    }
	    public void Hide()
	    {
		    settings.gameObject.SetActive(false);
		    Helpers.Logger.Log.HideScreen("lb");
	    }

	    private LeaderboardRowSettings currentPlayerRow;
	    /// <summary>
	    /// The rows last given to SetRows, and the shown row of each.
	    /// </summary>
	    public List<Row> Board { get; private set; } = new List<Row>();
	    /// <summary>
	    /// Maps each data row to its shown row, leaving out blank rows and rows that got no prefab;
	    /// SelectRow and SetLinkFriend use it.
	    /// </summary>
	    private Dictionary<Row, LeaderboardRowSettings> rowRenders = new Dictionary<Row, LeaderboardRowSettings>();
	    public void SetRows(List<Row> rows, Row currentPlayer, int oldPositions = 0, int countEmptyRows = 5)
	    {
		    var contentListSizeDelta = settings.contentList.gameObject.GetComponent<RectTransform>();
		    contentListSizeDelta.sizeDelta = Vector2.zero;
		    // Places climbed: old 12 and now 9 gives 3. Zero or negative means no climb animation.
		    int changedPos = oldPositions - currentPlayer.position;
		    LeaderboardRowSettings playerRenderSettings=null;
		    // Destroys every earlier row object before building new ones.
		    RowsRender.ForEach(x=> GameObject.Destroy(x.gameObject));
		    RowsRender?.Clear();
		    Board = rows;
		    rowRenders.Clear();
		    foreach (var r in rows)
		    {
			    GameObject menu = null;
			    // For the player's own row the delta is 0, so none of the branches below replace
			    // rowPlayer.
			    if (currentPlayer.position == r.position)
			    {
				    menu = GameObject.Instantiate(settings.rowPlayer);
			    }
			    
			    // A positive delta means r ranks above the player. Such rows get rowEnemy whether
			    // or not they are in range. The row right after a player at 0 or 1 also gets
			    // rowEnemy. Rows up to 50 places below get rowDeactivate, and rows further below
			    // get no object at all.
			    int deltaPoisition = currentPlayer.position - r.position;
			    if (deltaPoisition > 0 && deltaPoisition <= settings.countPositionCanAttack)
			    {
				    menu = GameObject.Instantiate(settings.rowEnemy);
			    }
			    else if(deltaPoisition > 0)
			    {
				    menu = GameObject.Instantiate(settings.rowEnemy);
			    }
			    else if((currentPlayer.position == 1 || currentPlayer.position == 0)
			            && r.position == currentPlayer.position+1)
			    {
			    	menu = GameObject.Instantiate(settings.rowEnemy);
			    }
			    else if(deltaPoisition < 0 && deltaPoisition >= -50)
				{
					menu = GameObject.Instantiate(settings.rowDeactivate);
				}
					
			    if (menu != null)
			    {
				    menu.gameObject.SetActive(true);
				    menu.GetComponent<Transform>().SetParent(settings.contentList);
				    var render = menu.GetComponent<LeaderboardRowSettings>();
				    if (render.friendMarker != null)
				    {
					    if (r.friend)
					    {
						    render.friendMarker.gameObject.SetActive(true);
					    }
					    else
					    {
						    render.friendMarker.gameObject.SetActive(false);
					    }
				    }
				    
				    RowsRender.Add(render);
				    rowRenders[r] = render;
					// Attack is enabled only in range, or for the row just after a player at 0 or
					// 1. The listener captures r, so each button reports its own row's id and
					// name.
					if((deltaPoisition > 0 && deltaPoisition <= settings.countPositionCanAttack
					   && deltaPoisition <= settings.countPositionCanAttack)
					   || ((currentPlayer.position == 1 || currentPlayer.position == 0)
					       && r.position == currentPlayer.position+1))
					{
						render.gameObject.GetComponent<Animator>().SetTrigger("Shine");
						render.attack.onClick.AddListener(() =>
						{
							AttackAtPlayer?.Invoke(r.idUser,r.namePlayer);
						});
					}
				    else
				    {
					    // All other rows hide their attack button, if the prefab has one.
					    render.attack?.gameObject.SetActive(false);
				    }
				    render.namePlayer.AddValue(r.namePlayer);
				    render.score.AddValue(ShortingScore(r.score));
				    render.position.AddValue(r.position.ToString());

				    // Content height grows by 160 per data row; blank rows add nothing, and 800 is
				    // added after them.
				    contentListSizeDelta.sizeDelta = new Vector2(0, contentListSizeDelta.sizeDelta.y + 160);
				    
				    menu.GetComponent<Transform>().localScale = Vector3.one;

				    // The nickname button is wired only on the player's row, and that row is kept
				    // for ChangePlayerName.
				    if (currentPlayer.position == r.position)
				    {
					    render.changedNickname.onClick.AddListener(() =>
					    {
						    onCallChangeNickname?.Invoke();
					    });
					    
					    currentPlayerRow = render;
					    
					    if (oldPositions != 0 && changedPos > 0 )
					    {
						    render.namePlayerChanged.AddValue(r.namePlayer);
						    render.deltaPositions.AddValue(changedPos.ToString());
						    playerRenderSettings = render;
					    }
				    }
				    
				    
				    // On the row at the old position (now 9 after climbing 3 finds row 12), the
				    // player's oldBoard badge is reparented there with its local offset kept. It
				    // then slides up 158 units per place and returns to the player's row, firing
				    // ChangedPosition. This needs the player's row handled earlier, which holds
				    // while rows are in rising position order.
				    if (changedPos > 0
				        && currentPlayer.position + changedPos == r.position)
				    {
					    var localplayerPos = playerRenderSettings.oldBoard.localPosition;
					    playerRenderSettings.oldBoard.SetParent(render.gameObject.GetComponent<Transform>());
					    playerRenderSettings.oldBoard.localPosition = localplayerPos;
					    playerRenderSettings.oldBoard.gameObject.SetActive(true);
					    
						var targetOldBoardPos =
							new Vector3(localplayerPos.x,
							            localplayerPos.y+158*changedPos,
							            localplayerPos.z);
					    playerRenderSettings.oldBoard
						    .DOLocalMoveY(targetOldBoardPos.y, 1f, true)
						    .SetDelay(0.2f)
						    .OnComplete(() =>
						                {
							                playerRenderSettings.oldBoard.SetParent(playerRenderSettings.gameObject.GetComponent<Transform>());
							                playerRenderSettings.oldBoard.localPosition = localplayerPos;
							                playerRenderSettings.gameObject.GetComponent<Animator>().SetTrigger("ChangedPosition");
						                });
				    }
			    }
		    }
		    
		    // If the old position lies past the last given row, the badge starts on the last data
		    // row object and rises by the gap to the player; with the last row at 20 and the
		    // player at 9, it rises 11 places, 1738 units.
		    if (changedPos > 0f 
		        && rows.Last().position < currentPlayer.position + changedPos
		        && RowsRender.Count > 0)
		    {
			    var endRow = RowsRender.Last();
			    var localplayerPos = playerRenderSettings.oldBoard.localPosition;
			    playerRenderSettings.oldBoard.SetParent(endRow.gameObject.GetComponent<Transform>());
			    playerRenderSettings.oldBoard.localPosition = localplayerPos;
			    playerRenderSettings.oldBoard.gameObject.SetActive(true);
					    
			    var targetOldBoardPos =
				    new Vector3(localplayerPos.x,
				                localplayerPos.y+158*(rows.Last().position - currentPlayer.position),
				                localplayerPos.z);
			    playerRenderSettings.oldBoard
				    .DOLocalMoveY(targetOldBoardPos.y, 0.9f, true)
				    .OnComplete(() =>
				                {
					                playerRenderSettings.oldBoard.SetParent(playerRenderSettings.gameObject.GetComponent<Transform>());
					                playerRenderSettings.oldBoard.localPosition = localplayerPos;
					                playerRenderSettings.gameObject.GetComponent<Animator>().SetTrigger("ChangedPosition");
				                });
		    }
		    
		    
		    for (int i = 0; i < countEmptyRows; ++ i)
		    {
			    EmptyRow();
		    }

		    contentListSizeDelta.sizeDelta = new Vector2(0, 
			                                                    contentListSizeDelta.sizeDelta.y + 800);
		    
		    // Normalized 1 is the top; with the first row at 1, the player at 11 and 20 rows, the
		    // result is 1 - 10/25 = 0.6.
		    settings.scrollRect.verticalNormalizedPosition=
			     (1 -((float)(currentPlayer.position-rows.First().position)/(rows.Count+5)));
	    }

	    /// <summary>
	    /// Blank padding rows use the rowEnemy prefab with empty texts and no friend marker. They
	    /// go into RowsRender but not into Board or rowRenders.
	    /// </summary>
	    private void EmptyRow()
	    {
		    var menu1 = GameObject.Instantiate(settings.rowEnemy);
		    menu1.gameObject.SetActive(true);
		    menu1.GetComponent<Transform>().SetParent(settings.contentList);
		    var render1 = menu1.GetComponent<LeaderboardRowSettings>();
		    render1.namePlayer.AddValue("");
		    render1.score.AddValue("");;
		    render1.position.AddValue("");
		    render1.friendMarker.gameObject.SetActive(false);
		    menu1.GetComponent<Transform>().localScale = Vector3.one;
		    RowsRender.Add(render1);
	    }
	    
	    
	    /// <summary>
	    /// Scores below 100000 stay plain. Larger scores split into sized rich-text groups, so
	    /// 123456 gives "123&lt;size=30&gt;456&lt;/size&gt;" and 2345678 gives
	    /// "2&lt;size=38&gt;345&lt;/size&gt;&lt;size=30&gt;678&lt;/size&gt;".
	    /// </summary>
	    public string ShortingScore(int score)
	    {

		    string first = "{0}<size=38>{1}</size><size=30>{2}</size>";
		    string second = "{0}<size=30>{1}</size>";
		    
		    if (score < 100000)
			    return score.ToString();
		    else
		    {
			    var oneThousand = score / 1000;
			    var oneHundred = score - oneThousand*1000;	
			    var countZero = "000";
			    if (score < 1000000)
			    {
				    if (oneHundred != 0)
					    countZero = oneHundred.ToString("000");
				    return string.Format(second, oneThousand, countZero);
			    }
			    else
			    {
				    oneThousand = (score % 1000000) / 1000;
				    oneHundred = (score % 1000000) - oneThousand*1000;
				    
				    if (oneHundred != 0)
					    countZero = oneHundred.ToString("000");
				    return string.Format(first,score/1000000,oneThousand.ToString("000"),countZero );
			    }
		    }
	    }

	    /// <summary>
	    /// Highlights a shown row with the "Shine" that rows open to attack play; null or a row not
	    /// shown does nothing.
	    /// </summary>
	    public void SelectRow(Row row)
	    {
		    LeaderboardRowSettings render;
		    if (row != null && rowRenders.TryGetValue(row, out render))
			    render.gameObject.GetComponent<Animator>().SetTrigger("Shine");
	    }

	    /// <summary>
	    /// Marks the rows of the given friends as friends and shows their friend marker.
	    /// </summary>
	    public void SetLinkFriend(List<CommanderData.FriendData> friends)
	    {
		    foreach (var row in Board)
		    {
			    row.friend = friends.Exists(f => f.id == row.idUser);
			    LeaderboardRowSettings render;
			    if (rowRenders.TryGetValue(row, out render) && render.friendMarker != null)
				    render.friendMarker.gameObject.SetActive(row.friend);
		    }
	    }

	    /// <summary>
	    /// Updates the row kept as the player's by SetRows; before any SetRows it does nothing.
	    /// </summary>
	    public void ChangePlayerName(string newName)
	    {
		    currentPlayerRow?.namePlayer.AddValue(newName);
	    }
    }
}
