using System;

namespace Gamemaker.Advertisement
{
	public interface IMyAdvertisement
	{
		/// <summary>
		/// Called every frame.
		/// </summary>
		void Update();
		bool IsCanShow(string idAds);
		bool IsLoading(string idAds);
		bool IsLoaded(string idAds);
		/// <summary>
		/// placeGame names where in the game the ad is for (for the statistics).
		/// </summary>
		void Load(string placeGame, string idAds, Action onLoaded = null, Action<string> onFailed = null);
		/// <summary>
		/// onFinished runs when the ad was watched to its end, onClosed when it is closed.
		/// </summary>
		void Show(string placeGame, string idAds, Action onFinished, Action onClosed);
	}
}
