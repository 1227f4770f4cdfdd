/*
 * Builds the argument string for each audio request and passes it to JSCore.Api together with the
 * API method name and the name of the callback's method. Arguments are "name:value" pairs joined
 * by ';'. Required pairs are always written, and optional pairs are dropped when their value
 * prints as "" or "-1". Free text such as artist, title, q and lyrics goes through JSCore.Escape.
 * The class has no fields, so nothing is kept between calls.
 */
using System;
using VK.Core;
using UnityEngine;
using System.Collections.Generic;

namespace VK.VKApi
{
	internal static class VKAudio
	{
		// Performs a request to the API method "audio.get"
		// http://vk.com/developers.php?o=-1&p=audio.get
		public static void AudioGet(int uid, int gid, string aids, int need_user, ResponseCallback callback)
		{
			// Take a callback whose MethodInfo text reads like "Void OnAudio(System.String)":
			// removing the first five characters drops "Void ", and the Substring at the
			// JSCore.Api call keeps "OnAudio", the text before '('. Only that name is sent, never
			// the delegate's target object.
			var method_name = callback.Method.ToString().Remove(0, 5);
			// An optional pair is left out when its value prints as "" or "-1". An int never
			// prints as "", so for ints only -1 drops it. Example: uid 5, gid -1, aids "" and
			// need_user 1 give "uid:5;need_user:1".
			var args = (uid.ToString() == "" || uid.ToString() == "-1" ? "" : "uid:" + uid) +
				(gid.ToString() == "" || gid.ToString() == "-1" ? "" : ";gid:" + gid) +
				(aids.ToString() == "" || aids.ToString() == "-1" ? "" : ";aids:" + aids) +
				(need_user.ToString() == "" || need_user.ToString() == "-1" ? "" : ";need_user:" + need_user);

			JSCore.Api("audio.get", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "audio.getById"
		// http://vk.com/developers.php?o=-1&p=audio.getById
		public static void AudioGetById(string audios, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// A string argument is tested through ToString(), so a null audios throws a
			// NullReferenceException here instead of being left out, while "" or "-1" sends no
			// arguments at all.
			var args = (audios.ToString() == "" || audios.ToString() == "-1" ? "" : "audios:" + audios);

			JSCore.Api("audio.getById", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "audio.getLyrics"
		// http://vk.com/developers.php?o=-1&p=audio.getLyrics
		public static void AudioGetLyrics(string lyrics_id, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// Same rule as audios: lyrics_id "" or "-1" gives an empty argument string.
			var args = (lyrics_id.ToString() == "" || lyrics_id.ToString() == "-1" ? "" : "lyrics_id:" + lyrics_id);

			JSCore.Api("audio.getLyrics", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "audio.getUploadServer"
		// http://vk.com/developers.php?o=-1&p=audio.getUploadServer
		public static void AudioGetUploadServer(ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			var args = "";

			JSCore.Api("audio.getUploadServer", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "audio.save"
		// http://vk.com/developers.php?o=-1&p=audio.save
		public static void AudioSave(string server, string audio, string hash, string artist, string title, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// server, audio and hash are always written and are not escaped. artist and title are
			// optional, and only they go through JSCore.Escape.
			var args = "server:" + server +
				";audio:" + audio +
				";hash:" + hash +
				(artist.ToString() == "" || artist.ToString() == "-1" ? "" : ";artist:" + JSCore.Escape(artist)) +
				(title.ToString() == "" || title.ToString() == "-1" ? "" : ";title:" + JSCore.Escape(title));

			JSCore.Api("audio.save", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "audio.search"
		// http://vk.com/developers.php?o=-1&p=audio.search
		public static void AudioSearch(string q, SortType sort, string lyrics, int count, int offset, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// q is required and escaped. sort is an enum, so its pair carries the member name
			// ToString returns, and it is dropped only when that text is "-1", that is, a -1 value
			// with no named member.
			var args = "q:" + JSCore.Escape(q) +
				(sort.ToString() == "" || sort.ToString() == "-1" ? "" : ";sort:" + sort) +
				(lyrics.ToString() == "" || lyrics.ToString() == "-1" ? "" : ";lyrics:" + JSCore.Escape(lyrics)) +
				(count.ToString() == "" || count.ToString() == "-1" ? "" : ";count:" + count) +
				(offset.ToString() == "" || offset.ToString() == "-1" ? "" : ";offset:" + offset);

			JSCore.Api("audio.search", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "audio.add"
		// http://vk.com/developers.php?o=-1&p=audio.add
		public static void AudioAdd(string api_id, string sig, string v, int aid, int oid, int gid, string format, int test_mode, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// api_id, sig, v, aid and oid are always sent, even when aid or oid is -1. gid, format
			// and test_mode follow the optional rule.
			var args = "api_id:" + api_id +
				";sig:" + sig +
				";v:" + v +
				";aid:" + aid +
				";oid:" + oid +
				(gid.ToString() == "" || gid.ToString() == "-1" ? "" : ";gid:" + gid) +
				(format.ToString() == "" || format.ToString() == "-1" ? "" : ";format:" + format) +
				(test_mode.ToString() == "" || test_mode.ToString() == "-1" ? "" : ";test_mode:" + test_mode);

			JSCore.Api("audio.add", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "audio.delete"
		// http://vk.com/developers.php?o=-1&p=audio.delete
		public static void AudioDelete(int aid, int oid, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			var args = "aid:" + aid +
				";oid:" + oid;

			JSCore.Api("audio.delete", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "audio.edit"
		// http://vk.com/developers.php?o=-1&p=audio.edit
		public static void AudioEdit(int aid, int oid, string artist, string title, string text, int no_search, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// No pair is optional here. aid, oid, artist, title, text and no_search are always
			// written, even as -1 or empty, and the three text fields are escaped.
			var args = "aid:" + aid +
				";oid:" + oid +
				";artist:" + JSCore.Escape(artist) +
				";title:" + JSCore.Escape(title) +
				";text:" + JSCore.Escape(text) +
				";no_search:" + no_search;

			JSCore.Api("audio.edit", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "audio.restore"
		// http://vk.com/developers.php?o=-1&p=audio.restore
		public static void AudioRestore(int aid, int oid, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// Only oid is optional: aid -1 is still sent as "aid:-1".
			var args = "aid:" + aid +
				(oid.ToString() == "" || oid.ToString() == "-1" ? "" : ";oid:" + oid);

			JSCore.Api("audio.restore", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "audio.reorder"
		// http://vk.com/developers.php?o=-1&p=audio.reorder
		public static void AudioReorder(string api_id, string sig, string v, int aid, int oid, int after, int before, string format, int test_mode, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// oid is optional, but after and before are always written, so after -1 goes out as
			// ";after:-1". format and test_mode are optional.
			var args = "api_id:" + api_id +
				";sig:" + sig +
				";v:" + v +
				";aid:" + aid +
				(oid.ToString() == "" || oid.ToString() == "-1" ? "" : ";oid:" + oid) +
				";after:" + after +
				";before:" + before +
				(format.ToString() == "" || format.ToString() == "-1" ? "" : ";format:" + format) +
				(test_mode.ToString() == "" || test_mode.ToString() == "-1" ? "" : ";test_mode:" + test_mode);

			JSCore.Api("audio.reorder", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
	}
}
