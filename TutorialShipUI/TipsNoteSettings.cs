using UnityEngine;
using UnityEngine.UI;

namespace TutorialShip.UI
{
    public class TipsNoteSettings : MonoBehaviour
    {
        public Image imageQuest;
        public Text description;
        public Button next;
        public Button skip;
        public Button use;
        /// <summary>
        /// Позиция отображения подсказки слева сверху
        /// </summary>
        public RectTransform positionShowLeftTopAngle;
        /// <summary>
        /// Позиция отображения подсказки слева снизу
        /// </summary>
        public RectTransform positionShowLeftDownAngle;
        /// <summary>
        /// Позиция отображения подсказки в центре
        /// </summary>
        public RectTransform positionShowCenter;
        /// <summary>
        /// Позиция когда подсказка не отображается.(Используется где-то за пределами видимости)
        /// </summary>
        public RectTransform positionHide;
    }
}
