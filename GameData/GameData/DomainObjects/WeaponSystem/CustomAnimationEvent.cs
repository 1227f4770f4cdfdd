/*
 * One event to fire on an animation clip, given by the clip, a key time within it and the name of
 * the function to call.
 */
using System;
using UnityEngine;

namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class CustomAnimationEvent
    {
        [FieldComment(Name = "Анимация")]
        public AnimationClip animationClip;

        [FieldComment(Name = "Время")]
        public float keyTime;

        [FieldComment(Name = "Функция")]
        public string functionName;
    }
}
