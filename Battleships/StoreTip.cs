/*
 * Static registry of Tip components. Each Tip registers itself in Start and hides its objects, and
 * Show or Hide look one up by tag to switch it on or off.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UISystem;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Gamemaker;

namespace Battleships
{
    public static class StoreTips
    {
        static List<Tip> tips = new List<Tip>();

        public static void Show(string tagTip)
        {
            // Tags compare case-insensitively, null entries are skipped and the first registered
            // match wins; a null tagTip throws.
            var findTip = tips.FirstOrDefault(x => x!=null && x.tag.ToLower() == tagTip.ToLower());
            if(findTip!=null)
            {
                findTip.Show();
            }
        }

        public static void Hide(string tagTip)
        {
			var findTip = tips.FirstOrDefault(x => x != null && x.tag.ToLower() == tagTip.ToLower());
			if (findTip != null)
			{
				findTip.Hide();
			}
		}

        public static void Reg(Tip tip)
        {
            // Entries are only ever added, so a destroyed Tip stays in the list.
            tips.Add(tip);
        }
    }

    public class Tip:MonoBehaviour
    {
        public string tag;

        List<GameObject> childs;

		void Start()
        {
            StoreTips.Reg(this);
            // GetComponentsInChildren includes this object itself but only active children, so
            // Hide also deactivates the Tip's own object.
            childs = gameObject.GetComponentsInChildren<Transform>().ToList().ConvertAll(x => x.gameObject);
            gameObject.GetComponentInChildren<TextExtended>()?.AddValue(tag, true);
            childs.ForEach(x => x.SetActive(false));
        }

        /// <summary>
        /// Show and Hide rely on childs, which is filled in Start.
        /// </summary>
        public void Show()
        {
            childs.ForEach(x => x.SetActive(true));
        }

        public void Hide()
        {
            childs.ForEach(x => x.SetActive(false));
        }
    }
}
