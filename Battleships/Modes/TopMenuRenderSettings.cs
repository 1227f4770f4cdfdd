/*
 * Inspector references for the top-menu prefab, read by TopMenuRender: labels, effect settings
 * that also anchor the hoovers, test-coin, sound and top-up controls, and shared hoover data.
 */
using Battleships.Resources;
using DG.Tweening;
using EffectSystem;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Battleships.Modes
{
    public class TopMenuRenderSettings : MonoBehaviour
    {
        public Text gold;
        public Text flags;

        public EffectCompoundSettings effctUpFlags;
        public EffectCompoundSettings effctUpGold;

        public Button testCoin;
        public Toggle sound;

        public Button topUpGold;

        public ResourcesHoower.ResourcesHoowerData hoowerData;
    }
}
