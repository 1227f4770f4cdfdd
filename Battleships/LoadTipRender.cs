using CommanderData;
using System.Collections.Generic;
using UISystem;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using Gamemaker;

namespace Battleships
{
	//Отрисовка подсказки на экране загрузки
	public class LoadTipRender
	{
		[Serializable]
		public class LoadTipRenderData
		{
			public string keyTextTip;
			public string keyImageTip;
			public int minExpirence;
			public int maxExpirence;
		}

		StoreImagesTip store;
		List<LoadTipRenderData> listTips;
		TipSimpleSettings settings;

		public LoadTipRender(StoreImagesTip store, List<LoadTipRenderData> listTips, TipSimpleSettings settings)
		{
			this.store = store;
			this.listTips = listTips;
			this.settings = settings;
		}

		public void Destroy()
		{
		}

		public void Show(int exp)
		{
			//Получаем список подсказок для показа, фильтруем по диапозону опыта
			var allTips = listTips.FindAll(x => x.minExpirence <= exp && x.maxExpirence >= exp);
			// An empty match leaves the previous picture and text on screen.
			if (allTips == null || allTips.Count == 0) { return; }
			// Range with int bounds excludes the upper one, so any index from 0 to Count-1 can be
			// chosen.
			var tip = allTips[UnityEngine.Random.Range(0, allTips.Count)];
			if(tip==null) { return; }





			// A missing image key makes FirstOrDefault return null, and the picture is then
			// left without a sprite.
			var findImage = store.images.FirstOrDefault(x => x.key == tip.keyImageTip)?.image;
			settings.picture.sprite = findImage;
			
			settings.text.AddValue(tip.keyTextTip, true);
			
		}

		public void Hide()
		{
            settings?.gameObject.SetActive(false);
		}
	}
}
