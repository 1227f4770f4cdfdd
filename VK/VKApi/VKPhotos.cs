using System;
using VK.Core;
namespace VK.VKApi {
	public static class VKPhotos {
		/// <summary>
		/// Возвращает список альбомов пользователя.
		/// </summary>
		/// <param name="uid"> </param>
		/// <param name="aids"> </param>
		/// <param name="callback"></param>
		public static void GetAlbums(int uid, string aids, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// uid is always first, so the optional pairs can safely start with ';'.
			string parameters = "uid" + ":" + uid + (aids == "" ? "" : ";aids" + ":" + aids);
			JSCore.Api("photos.getAlbums", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает список фотографий пользователя.
		/// </summary>
		/// <param name="uid"> </param>
		/// <param name="aid"> </param>
		/// <param name="pids"> </param>
		/// <param name="limit"> </param>
		/// <param name="offset"> </param>
		/// <param name="callback"></param>
		public static void Get(int uid, int aid, string pids, int limit, int offset, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// For int arguments, -1 means omit; for pids, "" means omit. For example, uid = 1, aid
			// = 2, pids = "", limit = 20, offset = -1 gives "uid:1;aid:2;limit:20".
			string parameters = "uid" + ":" + uid + ";aid" + ":" + aid + (pids == "" ? "" : ";pids" + ":" + pids) + (limit == -1 ? "" : ";limit" + ":" + limit) + (offset == -1 ? "" : ";offset" + ":" + offset);
			JSCore.Api("photos.get", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвратить информацию о фотографиях по их идентификаторам IDs.
		/// </summary>
		/// <param name="photos"> </param>
		/// <param name="callback"></param>
		public static void GetById(string photos, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// An empty photos string sends no parameters at all.
			string parameters = photos == "" ? "" : "photos" + ":" + photos;
			JSCore.Api("photos.getById", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Создает пустой альбом для фотографий.
		/// </summary>
		/// <param name="title"> </param>
		/// <param name="privacy"> </param>
		/// <param name="comment_privacy"> </param>
		/// <param name="description"> </param>
		/// <param name="callback"></param>
		public static void CreateAlbum(string title, Privacy privacy, Privacy comment_privacy, string description, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// Privacy.Default leaves the key out. Other values are sent as their enum member name
			// via ToString(), not as a number.
			string parameters = "title" + ":" + JSCore.Escape(title) + (privacy == Privacy.Default ? "" : ";privacy" + ":" + privacy.ToString()) + (comment_privacy == Privacy.Default ? "" : ";comment_privacy" + ":" + comment_privacy.ToString()) + (description == "" ? "" : ";description" + ":" + JSCore.Escape(description));
			JSCore.Api("photos.createAlbum", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Редактирует данные альбома.
		/// </summary>
		/// <param name="aid"> </param>
		/// <param name="title"> </param>
		/// <param name="privacy"> </param>
		/// <param name="comment_privacy"> </param>
		/// <param name="description"> </param>
		/// <param name="callback"></param>
		public static void EditAlbum(int aid, string title, Privacy privacy, Privacy comment_privacy, string description, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// The same as CreateAlbum, with aid placed before title.
			string parameters = "aid" + ":" + aid + ";title" + ":" + JSCore.Escape(title) + (privacy == Privacy.Default ? "" : ";privacy" + ":" + privacy.ToString()) + (comment_privacy == Privacy.Default ? "" : ";comment_privacy" + ":" + comment_privacy.ToString()) + (description == "" ? "" : ";description" + ":" + JSCore.Escape(description));
			JSCore.Api("photos.editAlbum", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает адрес сервера для загрузки фотографий.
		/// </summary>
		/// <param name="aid"> </param>
		/// <param name="gid"> </param>
		/// <param name="save_big"> </param>
		/// <param name="callback"></param>
		public static void GetUploadServer(int aid, int gid, bool save_big, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// save_big is sent only when true, as ";save_big:1". When false, the key is absent
			// rather than sent as 0.
			string parameters = "aid" + ":" + aid + (gid == -1 ? "" : ";gid" + ":" + gid) + (!save_big ? "" : ";save_big" + ":1");
			JSCore.Api("photos.getUploadServer", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Сохраняет фотографии после успешной загрузки.
		/// </summary>
		/// <param name="aid"> </param>
		/// <param name="server"> </param>
		/// <param name="photos_list"> </param>
		/// <param name="hash"> </param>
		/// <param name="gid"> </param>
		/// <param name="callback"></param>
		public static void Save(string aid, string server, string photos_list, string hash, int gid, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// aid is a string here, while it is an int elsewhere in this class. gid is appended
			// last and dropped when it is -1.
			string parameters = "aid" + ":" + aid + ";server" + ":" + server + ";photos_list" + ":" + photos_list + ";hash" + ":" + hash + (gid == -1 ? "" : ";gid" + ":" + gid);
			JSCore.Api("photos.save", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает адрес для загрузки фотографии профиля пользователя.
		/// </summary>
		/// <param name="callback"></param>
		public static void GetProfileUploadServer(ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// This call takes no arguments, so "" is passed directly.
			JSCore.Api("photos.getProfileUploadServer", "", tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Сохраняет фотографию после успешной загрузки, используется совместно с photos.getProfileUploadServer.
		/// </summary>
		/// <param name="server"> </param>
		/// <param name="photo"> </param>
		/// <param name="hash"> </param>
		/// <param name="callback"></param>
		public static void SaveProfilePhoto(string server, string photo, string hash, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// server, photo and hash are all required and are sent as given.
			string parameters = "server" + ":" + server + ";photo" + ":" + photo + ";hash" + ":" + hash;
			JSCore.Api("photos.saveProfilePhoto", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Редактирует описание фотографии.
		/// </summary>
		/// <param name="uid"> </param>
		/// <param name="pid"> </param>
		/// <param name="caption"> </param>
		/// <param name="callback"></param>
		public static void Edit(int uid, int pid, string caption, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// caption is dropped only when it equals "". uid and pid are always sent.
			string parameters = "uid" + ":" + uid + ";pid" + ":" + pid + (caption == "" ? "" : ";caption" + ":" + JSCore.Escape(caption));
			JSCore.Api("photos.edit", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Перемещает фотографию из одного альбома в другой.
		/// </summary>
		/// <param name="pid"> </param>
		/// <param name="target_aid"> </param>
		/// <param name="oid"> </param>
		/// <param name="callback"></param>
		public static void Move(int pid, int target_aid, int oid, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// oid is optional and dropped when it is -1.
			string parameters = "pid" + ":" + pid + ";target_aid" + ":" + target_aid + (oid == -1 ? "" : ";oid" + ":" + oid);
			JSCore.Api("photos.move", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Делает фотографию обложкой альбома.
		/// </summary>
		/// <param name="pid"> </param>
		/// <param name="aid"> </param>
		/// <param name="oid"> </param>
		/// <param name="callback"></param>
		public static void MakeCover(int pid, int aid, int oid, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// The same layout as Move, keyed by aid instead of target_aid.
			string parameters = "pid" + ":" + pid + ";aid" + ":" + aid + (oid == -1 ? "" : ";oid" + ":" + oid);
			JSCore.Api("photos.makeCover", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Меняет порядок альбомов, следует указать либо идентификатор альбома, до либо идентификатор альбома, после, относительно которого текущий альбом должен сместиться.
		/// </summary>
		/// <param name="aid"> </param>
		/// <param name="before"> </param>
		/// <param name="after"> </param>
		/// <param name="oid"> </param>
		/// <param name="callback"></param>
		public static void ReorderAlbums(int aid, int before, int after, int oid, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// before and after are both always sent, even though the summary says only one should
			// be given. Neither has an omit rule.
			string parameters = "aid" + ":" + aid + ";before" + ":" + before + ";after" + ":" + after + (oid == -1 ? "" : ";oid" + ":" + oid);
			JSCore.Api("photos.reorderAlbums", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Меняет порядок фотографии в альбоме, следует указать либо идентификатор фотографии, до либо идентификатор фотографии, после, относительно которой текущая должна сместиться.
		/// </summary>
		/// <param name="pid"> </param>
		/// <param name="before"> </param>
		/// <param name="after"> </param>
		/// <param name="oid"> </param>
		/// <param name="callback"></param>
		public static void ReorderPhotos(int pid, int before, int after, int oid, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// The same layout as ReorderAlbums, keyed by pid.
			string parameters = "pid" + ":" + pid + ";before" + ":" + before + ";after" + ":" + after + (oid == -1 ? "" : ";oid" + ":" + oid);
			JSCore.Api("photos.reorderPhotos", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
	}
}
