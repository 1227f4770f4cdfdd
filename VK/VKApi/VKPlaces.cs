using System;
using VK.Core;
namespace VK.VKApi {
	internal static class VKPlaces {
		/// <summary>
		/// Добавляет новое место в указанном городе с указанными координатами.
		/// </summary>
		/// <param name="title"> </param>
		/// <param name="latitude"> </param>
		/// <param name="longitude"> </param>
		/// <param name="type"> </param>
		/// <param name="country"> </param>
		/// <param name="city"> </param>
		/// <param name="address"> </param>
		/// <param name="callback"></param>
		public static void PlacesAdd(string title, int latitude, int longitude, int type, int country, int city, string address, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// title, latitude, longitude and type are required. country, city and address follow
			// and are omitted by -1 or "".
			string parameters = "title" + ":" + JSCore.Escape(title) + ";latitude" + ":" + latitude + ";longitude" + ":" + longitude + ";type" + ":" + type;
			parameters += (country.ToString() == ""||country.ToString() == "-1") ? "" : ";country" + ":" + country;
			parameters += (city.ToString() == ""||city.ToString() == "-1") ? "" : ";city" + ":" + city;
			// address is a string, so both "" and the literal text "-1" drop it.
			parameters += (address.ToString() == ""||address.ToString() == "-1") ? "" : ";address" + ":" + JSCore.Escape(address);
			JSCore.Api("places.add", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает информацию о месте по его идентификатору.
		/// </summary>
		/// <param name="places"> </param>
		/// <param name="callback"></param>
		public static void PlacesGetById(string places, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// When places is "" or "-1", an empty parameter string is sent.
			string parameters = (places.ToString() == ""||places.ToString() == "-1") ? "" : "places" + ":" + places;
			JSCore.Api("places.getById", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Выполняет поиск места с заданными параметрами.
		/// </summary>
		/// <param name="latitude"> </param>
		/// <param name="longitude"> </param>
		/// <param name="q"> </param>
		/// <param name="radius"> </param>
		/// <param name="callback"></param>
		public static void PlacesSearch(int latitude, int longitude, string q, RadiusType radius, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// latitude and longitude are always sent, even when they are -1, because they have no
			// omit check.
			string parameters = "latitude" + ":" + latitude + ";longitude" + ":" + longitude;
			parameters += (q.ToString() == ""||q.ToString() == "-1") ? "" : ";q" + ":" + JSCore.Escape(q);
			// radius is an enum, so ToString() gives the member name. A RadiusType value of -1
			// with no member name prints "-1" and is omitted.
			parameters += (radius.ToString() == ""||radius.ToString() == "-1") ? "" : ";radius" + ":" + radius;
			JSCore.Api("places.search", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Отмечает, что текущий пользователь находится в указанном месте.
		/// </summary>
		/// <param name="place_id"> </param>
		/// <param name="text"> </param>
		/// <param name="latitude"> </param>
		/// <param name="longitude"> </param>
		/// <param name="callback"></param>
		public static void PlacesCheckin(int place_id, string text, int latitude, int longitude, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// place_id is always first and required. The rest use the -1 / "" omit rule.
			string parameters = "place_id" + ":" + place_id;
			parameters += (text.ToString() == ""||text.ToString() == "-1") ? "" : ";text" + ":" + JSCore.Escape(text);
			parameters += (latitude.ToString() == ""||latitude.ToString() == "-1") ? "" : ";latitude" + ":" + latitude;
			// A coordinate of exactly -1 cannot be sent, because -1 means "omit".
			parameters += (longitude.ToString() == ""||longitude.ToString() == "-1") ? "" : ";longitude" + ":" + longitude;
			JSCore.Api("places.checkin", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает информацию о местах присутствия.
		/// </summary>
		/// <param name="latitude"> </param>
		/// <param name="longitude"> </param>
		/// <param name="place"> </param>
		/// <param name="uid"> </param>
		/// <param name="offset"> </param>
		/// <param name="count"> </param>
		/// <param name="timestamp"> </param>
		/// <param name="friends_only"> </param>
		/// <param name="need_places"> </param>
		/// <param name="callback"></param>
		public static void PlacesGetCheckins(int latitude, int longitude, string place, int uid, int offset, int count, string timestamp, string friends_only, string need_places, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// This uses var, but it is inferred as string like the others.
			var parameters = (latitude.ToString() == ""||latitude.ToString() == "-1") ? "" : "latitude" + ":" + latitude;
			parameters += (longitude.ToString() == ""||longitude.ToString() == "-1") ? "" : ";longitude" + ":" + longitude;
			parameters += (place.ToString() == ""||place.ToString() == "-1") ? "" : ";place" + ":" + place;
			parameters += (uid.ToString() == ""||uid.ToString() == "-1") ? "" : ";uid" + ":" + uid;
			parameters += (offset.ToString() == ""||offset.ToString() == "-1") ? "" : ";offset" + ":" + offset;
			parameters += (count.ToString() == ""||count.ToString() == "-1") ? "" : ";count" + ":" + count;
			// timestamp, friends_only and need_places are strings, so they are omitted by "" or
			// "-1".
			parameters += (timestamp.ToString() == ""||timestamp.ToString() == "-1") ? "" : ";timestamp" + ":" + timestamp;
			parameters += (friends_only.ToString() == ""||friends_only.ToString() == "-1") ? "" : ";friends_only" + ":" + friends_only;
			parameters += (need_places.ToString() == ""||need_places.ToString() == "-1") ? "" : ";need_places" + ":" + need_places;
			JSCore.Api("places.getCheckins", parameters.TrimStart(';'), tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает типы мест присутствия.
		/// </summary>
		/// <param name="callback"></param>
		public static void PlacesGetTypes(ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// places.getTypes takes no arguments.
			string parameters = "";
			JSCore.Api("places.getTypes", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает список стран.
		/// </summary>
		/// <param name="need_full"> </param>
		/// <param name="code"> </param>
		/// <param name="callback"></param>
		public static void PlacesGetCountries(string need_full, string code, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// Both arguments are optional strings. Passing "" for both sends no parameters.
			string parameters = (need_full.ToString() == ""||need_full.ToString() == "-1") ? "" : "need_full" + ":" + need_full;
			parameters += (code.ToString() == ""||code.ToString() == "-1") ? "" : ";code" + ":" + code;
			JSCore.Api("places.getCountries", parameters.TrimStart(';'), tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает список городов.
		/// </summary>
		/// <param name="country"> </param>
		/// <param name="q"> </param>
		/// <param name="callback"></param>
		public static void PlacesGetCities(int country, string q, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// country is always sent. q is appended only when it is neither "" nor "-1".
			string parameters = "country" + ":" + country + ((q.ToString() == ""||q.ToString() == "-1") ? "" : ";q" + ":" + JSCore.Escape(q));
			JSCore.Api("places.getCities", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает информацию о стране по ее идентификатору.
		/// </summary>
		/// <param name="cids"> </param>
		/// <param name="callback"></param>
		public static void PlacesGetCountryById(string cids, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// cids is required and is sent unchanged, even when it is empty.
			string parameters = "cids" + ":" + cids;
			JSCore.Api("places.getCountryById", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает информацию о городе по его идентификатору.
		/// </summary>
		/// <param name="cids"> </param>
		/// <param name="callback"></param>
		public static void PlacesGetCityById(string cids, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// The same as PlacesGetCountryById, for cities.
			string parameters = "cids" + ":" + cids;
			JSCore.Api("places.getCityById", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
	}
}
