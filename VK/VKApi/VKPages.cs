using System;
using VK.Core;
namespace VK.VKApi {
	internal static class VKPages {
		/// <summary>
		/// Возвращает HTML-код запрашиваемой wiki-страницы.
		/// </summary>
		/// <param name="pid"> </param>
		/// <param name="need_html"> </param>
		/// <param name="callback"></param>
		public static void PagesGet(string pid, int gid, string need_html, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// gid has no -1 check, so -1 is sent literally as "gid:-1".
			string parameters = "pid" + ":" + pid + ";gid" + ":" + gid;
			parameters += (need_html.ToString() == ""||need_html.ToString() == "-1") ? "" : ";need_html" + ":" + need_html;
			JSCore.Api("pages.get", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Cохраняет новый текст wiki-страницы.
		/// </summary>
		/// <param name="pid"> </param>
		/// <param name="Text"> </param>
		/// <param name="callback"></param>
		public static void PagesSave(string pid, int gid, string Text, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// The key is written as "Text" with a capital T, exactly as it stands. Text is
			// escaped, so a ';' inside it does not split the pair.
			string parameters = "pid" + ":" + pid + ";gid" + ":" + gid + ";Text" + ":" + JSCore.Escape(Text);
			JSCore.Api("pages.save", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Сохраняет новые настройки доступа к wiki-страницам.
		/// </summary>
		/// <param name="pid"> </param>
		/// <param name="view"> </param>
		/// <param name="edit"> </param>
		/// <param name="callback"></param>
		public static void PagesSaveAccess(int pid, int gid, Privacy2 view, Privacy2 edit, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// The Privacy2 values are sent as their numeric values.
			string parameters = "pid" + ":" + pid + ";gid" + ":" + gid + ";view" + ":" + (int)view + ";edit" + ":" + (int)edit;
			JSCore.Api("pages.saveAccess", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает HTML-код запрашиваемой старой версии указанной wiki-страницы.
		/// </summary>
		/// <param name="hid"> </param>
		/// <param name="need_html"> </param>
		/// <param name="callback"></param>
		public static void PagesGetVersion(string hid, int gid, string need_html, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// Like PagesGet, but keyed by hid instead of pid.
			string parameters = "hid" + ":" + hid + ";gid" + ":" + gid;
			parameters += (need_html.ToString() == ""||need_html.ToString() == "-1") ? "" : ";need_html" + ":" + need_html;
			JSCore.Api("pages.getVersion", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает список от текущей версии википедии к прошлым, 20 значений максимум.
		/// </summary>
		/// <param name="pid"> </param>
		/// <param name="callback"></param>
		public static void PagesGetHistory(int pid, int gid, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// Both ids are required, with no omit rule.
			string parameters = "pid" + ":" + pid + ";gid" + ":" + gid;
			JSCore.Api("pages.getHistory", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает список названий доступных wiki-страниц. Порядок страниц в результатах выполнения метода соответствует тому порядку, в котором они отображаются в меню вики-разметки.
		/// </summary>
		/// <param name="gid"> </param>
		/// <param name="callback"></param>
		public static void PagesGetTitles(int gid, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// gid is the only argument and is always sent.
			string parameters = "gid" + ":" + gid;
			JSCore.Api("pages.getTitles", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
	}
}
