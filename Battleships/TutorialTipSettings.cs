using UnityEngine;


namespace Battleships
{
    public class TutorialTipSettings : MonoBehaviour
    {
        //ключ модели подсказки в списке
        public string key;
        //модель подсказки
        public GameObject tip;
    }
}
