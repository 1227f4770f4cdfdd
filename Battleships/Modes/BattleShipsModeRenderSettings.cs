/*
 * Plain data holders and Inspector-filled MonoBehaviours for the battleship mode: one holds the
 * scene objects the mode uses, one the score text for each side.
 */
using UnityEngine;
using UISystem;
using SoundSystem;

namespace Battleships.Modes
{
    /// <summary>
    /// Serializable lets Unity store and edit instances inside a MonoBehaviour's fields, for
    /// example as list entries in the Inspector.
    /// </summary>
    [System.Serializable]
    public class PriceShip
    {
        public string kindID;
        public int price;
    }
    [System.Serializable]
    public class GridLevel
    {
        public int Column;
        public int Row;
        public int complexy;
        public int colony;
    }
    /// <summary>
    /// Only holds references assigned in the Inspector; it has no logic of its own.
    /// </summary>
    public class BattleShipsModeRenderSettings : MonoBehaviour
    {

        public GameObject bazaModelSide1;

        public GameObject bazaModelSide2;

        public GameObject playerModel;

        public GameObject pauseModel;

        public GameObject battleHUD;

        public GameObject advisorModel;

        public GameObject battleTimer;

        public GameObject tutorialModelStage1;

        public GameObject tutorialModelStage2;

        public GameObject canvasForTutorial;
    }
    /// <summary>
    /// Holds one text element for each side's score.
    /// </summary>
    public class BattleScoreSettings : MonoBehaviour
    {
        public TextExtended scoreSide1;
        public TextExtended scoreSide2;
    }
}
