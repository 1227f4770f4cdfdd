using VK.Core;
using UnityEngine;
using System.Collections.Generic;

namespace VK.VKApi
{
	/// <summary>
	/// The friends methods. Unlike the other files, optional values here are tested directly: 0 for
	/// the enums and -1 for the ints.
	/// </summary>
	public static class VKFriends
	{
		/// <summary>Performs a request to the API method "friends.get".</summary>
		/// <param name="uid">Идентификатор пользователя, чьи друзья получаются.</param>
		/// <param name="fields">Информация о друзьях, которую требуется вернуть в дополнение к идентификатору пользователя. Список строк, разделенных через запятую: http://vk.com/developers.php?o=-1&api_id=1&section=fields.</param>
		/// <param name="nameCase">Падеж для попытки просклонять имя и фамилию пользователя. Возможные значения: nom — именительный, gen — родительный, dat — дательный, acc — винительный, ins — творительный, abl — предложный.</param>
		/// <param name="count">Количество друзей пользователя, информацию о которых необходимо вернуть.</param>
		/// <param name="offset">Смещение относительно первого найденного друга для выборки определенного подмножества.</param>
		/// <param name="callback">Метод, вызываемый при окончании загрузки.</param>
		public static void Get(int uid, UsrFields fields, NameCase nameCase, int count, int offset, ResponseCallback callback)
		{
			// uid is always sent. The fields' enum text loses its spaces, so "a, b" becomes "a,b".
			var method_name = callback.Method.ToString().Remove(0, 5);
			var args = "uid:" + uid +
				(fields == 0 ? "" : ";fields:" + fields.ToString().Replace(" ", "")) +
				(nameCase == 0 ? "" : ";name_case:" + nameCase) +
				(count == -1 ? "" : ";count:" + count) +
				(offset == -1 ? "" : ";offset:" + offset);

			JSCore.Api("friends.get", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		/// <summary>Performs a request to the API method "friends.getAppUsers".</summary>
		/// <param name="callback">Метод, вызываемый при окончании загрузки.</param>
		/// Description: http://vk.com/developers.php?o=-1&p=friends.getAppUsers
		public static void GetAppUsers(ResponseCallback callback)
		{
			// No arguments; only the reply method name is derived from the callback.
			var method_name = callback.Method.ToString().Remove(0, 5);
			JSCore.Api("friends.getAppUsers", "", method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		/// <summary>Performs a request to the API method "friends.getOnline".</summary>
		/// <param name="uid">Идентификатор пользователя, для которого необходимо получить список друзей онлайн.</param>
		/// <param name="callback">Метод, вызываемый при окончании загрузки.</param>
		/// Description: http://vk.com/developers.php?o=-1&p=friends.getOnline
		public static void GetOnline(int uid, ResponseCallback callback)
		{
			// uid -1 sends an empty argument string.
			var method_name = callback.Method.ToString().Remove(0, 5);
			JSCore.Api("friends.getOnline", uid == -1 ? "" : "uid:" + uid, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		/// <summary>Performs a request to the API method "friends.getMutual".</summary>
		/// <param name="target_uid">Идентификатор пользователя, с которым необходимо искать общих друзей.</param>
		/// <param name="source_uid">Идентификатор пользователя, для которого необходимо получить список общих друзей с пользователем target_uid. Если параметр не задан, то считается, что он равен идентификатору текущего пользователя.</param>
		/// <param name="callback">Метод, вызываемый при окончании загрузки.</param>
		public static void GetMutual(int target_uid, int source_uid, ResponseCallback callback)
		{
			// source_uid -1 is left out, so only target_uid is sent.
			var method_name = callback.Method.ToString().Remove(0, 5);
			var args = "target_uid:" + target_uid + (source_uid == -1 ? "" : ";source_uid:" + source_uid);

			JSCore.Api("friends.getMutual", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
	}
}
