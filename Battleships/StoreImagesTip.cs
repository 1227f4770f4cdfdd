/*
 * Keyed list of sprites; LoadTipRender takes the first image whose key equals a tip's image key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Battleships
{
	public class StoreImagesTip : MonoBehaviour
	{
		[Serializable]
		public class ImageItem
		{
			public string key;
			public Sprite image;
		}

		public List<ImageItem> images = new List<ImageItem>();
	}
}
