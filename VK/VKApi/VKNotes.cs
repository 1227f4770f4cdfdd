/*
 * Wraps the notes calls. Each method builds a ';'-joined list of "name:value" pairs and passes it
 * to JSCore.Api with the API method name and its callback's method name. Ids such as nid or cid
 * are always written. owner_id, reply_to, sort, count, offset and the privacy settings are dropped
 * when they print as "" or "-1". Titles, texts and messages go through JSCore.Escape. The class
 * keeps no state.
 */
using System;
using VK.Core;
using UnityEngine;
using System.Collections.Generic;

namespace VK.VKApi
{
	internal static class VKNotes
	{
		// Performs a request to the API method "notes.get"
		// http://vk.com/developers.php?o=-1&p=notes.get
		public static void NotesGet(int uid, string nids, NSortType sort, int count, int offset, ResponseCallback callback)
		{
			// The handler name sent to JSCore.Api is this trimmed text cut at '(', so it is only
			// the callback method's own name.
			var method_name = callback.Method.ToString().Remove(0, 5);
			// Every pair here is optional, so -1 for each int and "" or "-1" for nids send no
			// arguments. nids is a string, and a null value throws at its ToString call.
			var args = (uid.ToString() == "" || uid.ToString() == "-1" ? "" : "uid:" + uid) +
				(nids.ToString() == "" || nids.ToString() == "-1" ? "" : ";nids:" + nids) +
				(sort.ToString() == "" || sort.ToString() == "-1" ? "" : ";sort:" + sort) +
				(count.ToString() == "" || count.ToString() == "-1" ? "" : ";count:" + count) +
				(offset.ToString() == "" || offset.ToString() == "-1" ? "" : ";offset:" + offset);

			JSCore.Api("notes.get", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "notes.getById"
		// http://vk.com/developers.php?o=-1&p=notes.getById
		public static void NotesGetById(int nid, int owner_id, string need_wiki, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// nid is always written. need_wiki is a string, so "" or "-1" drops it. Example: nid
			// 7, owner_id -1 and need_wiki "1" give "nid:7;need_wiki:1".
			var args = "nid:" + nid +
				(owner_id.ToString() == "" || owner_id.ToString() == "-1" ? "" : ";owner_id:" + owner_id) +
				(need_wiki.ToString() == "" || need_wiki.ToString() == "-1" ? "" : ";need_wiki:" + need_wiki);

			JSCore.Api("notes.getById", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "notes.getFriendsNotes"
		// http://vk.com/developers.php?o=-1&p=notes.getFriendsNotes
		public static void NotesGetFriendsNotes(int count, int offset, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// count 20 with offset -1 gives "count:20". With both at -1 the string is empty.
			var args = (count.ToString() == "" || count.ToString() == "-1" ? "" : "count:" + count) +
				(offset.ToString() == "" || offset.ToString() == "-1" ? "" : ";offset:" + offset);

			JSCore.Api("notes.getFriendsNotes", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "notes.add"
		// http://vk.com/developers.php?o=-1&p=notes.add
		public static void NotesAdd(string title, string text, Privacy privacy, Privacy comment_privacy, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// title and text are escaped and always sent. Each Privacy pair carries the enum's
			// member name and is left out only when ToString yields "-1", a -1 value with no named
			// member.
			var args = "title:" + JSCore.Escape(title) +
				";text:" + JSCore.Escape(text) +
				(privacy.ToString() == "" || privacy.ToString() == "-1" ? "" : ";privacy:" + privacy) +
				(comment_privacy.ToString() == "" || comment_privacy.ToString() == "-1" ? "" : ";comment_privacy:" + comment_privacy);

			JSCore.Api("notes.add", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "notes.edit"
		// http://vk.com/developers.php?o=-1&p=notes.edit
		public static void NotesEdit(int nid, string title, string text, Privacy privacy, Privacy comment_privacy, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// Same layout as NotesAdd with the nid pair in front. nid is written even when it is
			// -1.
			var args = "nid:" + nid +
				";title:" + JSCore.Escape(title) +
				";text:" + JSCore.Escape(text) +
				(privacy.ToString() == "" || privacy.ToString() == "-1" ? "" : ";privacy:" + privacy) +
				(comment_privacy.ToString() == "" || comment_privacy.ToString() == "-1" ? "" : ";comment_privacy:" + comment_privacy);

			JSCore.Api("notes.edit", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "notes.delete"
		// http://vk.com/developers.php?o=-1&p=notes.delete
		public static void NotesDelete(int nid, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// nid is the only argument and is always sent.
			var args = "nid:" + nid;

			JSCore.Api("notes.delete", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "notes.getComments"
		// http://vk.com/developers.php?o=-1&p=notes.getComments
		public static void NotesGetComments(int nid, int owner_id, NCSortType sort, int count, int offset, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// nid is required. owner_id, count and offset drop at -1, and the NCSortType pair
			// follows the same enum rule as the privacy pairs.
			var args = "nid:" + nid +
				(owner_id.ToString() == "" || owner_id.ToString() == "-1" ? "" : ";owner_id:" + owner_id) +
				(sort.ToString() == "" || sort.ToString() == "-1" ? "" : ";sort:" + sort) +
				(count.ToString() == "" || count.ToString() == "-1" ? "" : ";count:" + count) +
				(offset.ToString() == "" || offset.ToString() == "-1" ? "" : ";offset:" + offset);

			JSCore.Api("notes.getComments", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "notes.createComment"
		// http://vk.com/developers.php?o=-1&p=notes.createComment
		public static void NotesCreateComment(int nid, int owner_id, int reply_to, string message, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// The escaped message is always written and comes last, after the optional owner_id
			// and reply_to. Example: nid 3, owner_id -1 and reply_to 9 give
			// "nid:3;reply_to:9;message:" followed by the escaped text.
			var args = "nid:" + nid +
				(owner_id.ToString() == "" || owner_id.ToString() == "-1" ? "" : ";owner_id:" + owner_id) +
				(reply_to.ToString() == "" || reply_to.ToString() == "-1" ? "" : ";reply_to:" + reply_to) +
				";message:" + JSCore.Escape(message);

			JSCore.Api("notes.createComment", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "notes.editComment"
		// http://vk.com/developers.php?o=-1&p=notes.editComment
		public static void NotesEditComment(string cid, int owner_id, string message, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// cid is a string written as given: it is not escaped and not checked for "" or "-1".
			// Only the message is escaped.
			var args = "cid:" + cid +
				(owner_id.ToString() == "" || owner_id.ToString() == "-1" ? "" : ";owner_id:" + owner_id) +
				";message:" + JSCore.Escape(message);

			JSCore.Api("notes.editComment", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "notes.deleteComment"
		// http://vk.com/developers.php?o=-1&p=notes.deleteComment
		public static void NotesDeleteComment(string cid, int owner_id, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// cid is required and owner_id is optional. NotesRestoreComment builds the same
			// string.
			var args = "cid:" + cid +
				(owner_id.ToString() == "" || owner_id.ToString() == "-1" ? "" : ";owner_id:" + owner_id);

			JSCore.Api("notes.deleteComment", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
		
		// Performs a request to the API method "notes.restoreComment"
		// http://vk.com/developers.php?o=-1&p=notes.restoreComment
		public static void NotesRestoreComment(string cid, int owner_id, ResponseCallback callback)
		{
			var method_name = callback.Method.ToString().Remove(0, 5);
			// Same arguments as NotesDeleteComment; only the API method name differs.
			var args = "cid:" + cid +
				(owner_id.ToString() == "" || owner_id.ToString() == "-1" ? "" : ";owner_id:" + owner_id);

			JSCore.Api("notes.restoreComment", args, method_name.Substring(0, method_name.IndexOf('(')));
		}
	}
}
