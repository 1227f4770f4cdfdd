/*
 * Serializable pair linking an Image in the UI to an item id.
 */
using DG.Tweening;
using System;
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.User.ItemUnlock
{
    [Serializable]
    public class PreviewBinding
    {
        public Image image;
        public string idItem;
    }
}
