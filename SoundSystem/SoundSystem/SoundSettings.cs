/*
 * A serializable component, marked as an RTS item, that holds a single GameObject reference
 * labelled as the audio controller.
 */
using System;
using RTS;
using UnityEngine;

namespace SoundSystem
{
    [Serializable]
    public class SoundSettings : MonoBehaviour, IRtsItem
    {
        [FieldCommentAttribute(Name = "Аудио контроллер")]
        public GameObject audioController;
    }
}
