using System;
using VK.Core;
namespace VK.VKApi {
	internal static class VKQuestions {
		/// <summary>
		/// Возвращает список вопросов с критериями.
		/// </summary>
		/// <param name="uids"> </param>
		/// <param name="qid"> </param>
		/// <param name="sort"> </param>
		/// <param name="need_profiles"> </param>
		/// <param name="name_case"> </param>
		/// <param name="count"> </param>
		/// <param name="offset"> </param>
		/// <param name="callback"></param>
		public static void QuestionsGet(string uids, int qid, QSortType sort, int need_profiles, NameCase name_case, int count, int offset, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			var parameters = (uids.ToString() == ""||uids.ToString() == "-1") ? "" : "uids" + ":" + uids;
			parameters += (qid.ToString() == ""||qid.ToString() == "-1") ? "" : ";qid" + ":" + qid;
			// sort is sent as the QSortType member name, not its number.
			parameters += (sort.ToString() == ""||sort.ToString() == "-1") ? "" : ";sort" + ":" + sort;
			parameters += (need_profiles.ToString() == ""||need_profiles.ToString() == "-1") ? "" : ";need_profiles" + ":" + need_profiles;
			// name_case is sent as the NameCase member name.
			parameters += (name_case.ToString() == ""||name_case.ToString() == "-1") ? "" : ";name_case" + ":" + name_case;
			parameters += (count.ToString() == ""||count.ToString() == "-1") ? "" : ";count" + ":" + count;
			parameters += (offset.ToString() == ""||offset.ToString() == "-1") ? "" : ";offset" + ":" + offset;
			JSCore.Api("questions.get", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Редактирует вопрос пользователя.
		/// </summary>
		/// <param name="qid"> </param>
		/// <param name="text"> </param>
		/// <param name="type"> </param>
		/// <param name="callback"></param>
		public static void QuestionsEdit(int qid, string text, int type, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// All three values are required. text is escaped, so a ';' inside it stays in it.
			string parameters = "qid" + ":" + qid + ";text" + ":" + JSCore.Escape(text) + ";type" + ":" + type;
			JSCore.Api("questions.edit", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Добавляет вопрос пользователю.
		/// </summary>
		/// <param name="text"> </param>
		/// <param name="type"> </param>
		/// <param name="callback"></param>
		public static void QuestionsAdd(string text, int type, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// text and type are both required.
			string parameters = "text" + ":" + JSCore.Escape(text) + ";type" + ":" + type;
			JSCore.Api("questions.add", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Удаляет вопрос.
		/// </summary>
		/// <param name="qid"> </param>
		/// <param name="callback"></param>
		public static void QuestionsDelete(int qid, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// qid is the only argument and is always sent.
			string parameters = "qid" + ":" + qid;
			JSCore.Api("questions.delete", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Поиск вопросов и ответов на вопросы.
		/// </summary>
		/// <param name="text"> </param>
		/// <param name="sort"> </param>
		/// <param name="type"> </param>
		/// <param name="need_profiles"> </param>
		/// <param name="name_case"> </param>
		/// <param name="count"> </param>
		/// <param name="offset"> </param>
		/// <param name="callback"></param>
		public static void QuestionsSearch(string text, QSortType2 sort, int type, int need_profiles, NameCase name_case, int count, int offset, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			var parameters = (text.ToString() == ""||text.ToString() == "-1") ? "" : "text" + ":" + JSCore.Escape(text);
			parameters += (sort.ToString() == ""||sort.ToString() == "-1") ? "" : ";sort" + ":" + sort;
			// type = -1 leaves the key out, while 0 is sent.
			parameters += (type.ToString() == ""||type.ToString() == "-1") ? "" : ";type" + ":" + type;
			parameters += (need_profiles.ToString() == ""||need_profiles.ToString() == "-1") ? "" : ";need_profiles" + ":" + need_profiles;
			parameters += (name_case.ToString() == ""||name_case.ToString() == "-1") ? "" : ";name_case" + ":" + name_case;
			parameters += (count.ToString() == ""||count.ToString() == "-1") ? "" : ";count" + ":" + count;
			parameters += (offset.ToString() == ""||offset.ToString() == "-1") ? "" : ";offset" + ":" + offset;
			JSCore.Api("questions.search", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает список всех возможных типов вопросов.
		/// </summary>
		/// <param name="callback"></param>
		public static void QuestionsGetTypes(ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// questions.getTypes takes no arguments.
			string parameters = "";
			JSCore.Api("questions.getTypes", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает список заданных вопросов.
		/// </summary>
		/// <param name="sort"> </param>
		/// <param name="need_profiles"> </param>
		/// <param name="name_case"> </param>
		/// <param name="count"> </param>
		/// <param name="offset"> </param>
		/// <param name="callback"></param>
		public static void QuestionsGetOutbound(QSortType sort, int need_profiles, NameCase name_case, int count, int offset, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// Every key is optional. When sort is omitted, the string starts with the next pair's
			// ';'.
			var parameters = (sort.ToString() == ""||sort.ToString() == "-1") ? "" : "sort" + ":" + sort;
			parameters += (need_profiles.ToString() == ""||need_profiles.ToString() == "-1") ? "" : ";need_profiles" + ":" + need_profiles;
			parameters += (name_case.ToString() == ""||name_case.ToString() == "-1") ? "" : ";name_case" + ":" + name_case;
			parameters += (count.ToString() == ""||count.ToString() == "-1") ? "" : ";count" + ":" + count;
			parameters += (offset.ToString() == ""||offset.ToString() == "-1") ? "" : ";offset" + ":" + offset;
			JSCore.Api("questions.getOutbound", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает список ответов на вопрос.
		/// </summary>
		/// <param name="qid"> </param>
		/// <param name="sort"> </param>
		/// <param name="need_profiles"> </param>
		/// <param name="count"> </param>
		/// <param name="offset"> </param>
		/// <param name="callback"></param>
		public static void QuestionsGetAnswers(int qid, ASortType sort, int need_profiles, int count, int offset, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// qid is required and comes first, so every optional pair after it starts with ';'.
			string parameters = "qid" + ":" + qid;
			// sort is sent as the ASortType member name.
			parameters += (sort.ToString() == ""||sort.ToString() == "-1") ? "" : ";sort" + ":" + sort;
			parameters += (need_profiles.ToString() == ""||need_profiles.ToString() == "-1") ? "" : ";need_profiles" + ":" + need_profiles;
			parameters += (count.ToString() == ""||count.ToString() == "-1") ? "" : ";count" + ":" + count;
			parameters += (offset.ToString() == ""||offset.ToString() == "-1") ? "" : ";offset" + ":" + offset;
			JSCore.Api("questions.getAnswers", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Добавляет ответ на вопрос.
		/// </summary>
		/// <param name="uid"> </param>
		/// <param name="qid"> </param>
		/// <param name="text"> </param>
		/// <param name="callback"></param>
		public static void QuestionsAddAnswer(int uid, int qid, string text, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// uid, qid and text are all required and are sent as given.
			string parameters = "uid" + ":" + uid + ";qid" + ":" + qid + ";text" + ":" + JSCore.Escape(text);
			JSCore.Api("questions.addAnswer", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Удаляет ответ на вопрос.
		/// </summary>
		/// <param name="uid"> </param>
		/// <param name="aid"> </param>
		/// <param name="callback"></param>
		public static void QuestionsDeleteAnswer(int uid, int aid, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// Both ids are required.
			string parameters = "uid" + ":" + uid + ";aid" + ":" + aid;
			JSCore.Api("questions.deleteAnswer", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Проголосовать за ответ на вопрос.
		/// </summary>
		/// <param name="uid"> </param>
		/// <param name="aid"> </param>
		/// <param name="callback"></param>
		public static void QuestionsJoinAnswer(int uid, int aid, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// The same parameters as QuestionsDeleteAnswer, sent to questions.joinAnswer.
			string parameters = "uid" + ":" + uid + ";aid" + ":" + aid;
			JSCore.Api("questions.joinAnswer", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Получает список проголосовавших за ответ на вопрос.
		/// </summary>
		/// <param name="uid"> </param>
		/// <param name="aid"> </param>
		/// <param name="sort"> </param>
		/// <param name="need_profiles"> </param>
		/// <param name="count"> </param>
		/// <param name="offset"> </param>
		/// <param name="callback"></param>
		public static void QuestionsGetAnswerVotes(int uid, int aid, ASortType sort, int need_profiles, int count, int offset, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// uid and aid are required. sort, need_profiles, count and offset follow the -1 omit
			// rule.
			string parameters = "uid" + ":" + uid + ";aid" + ":" + aid;
			parameters += (sort.ToString() == ""||sort.ToString() == "-1") ? "" : ";sort" + ":" + sort;
			parameters += (need_profiles.ToString() == ""||need_profiles.ToString() == "-1") ? "" : ";need_profiles" + ":" + need_profiles;
			parameters += (count.ToString() == ""||count.ToString() == "-1") ? "" : ";count" + ":" + count;
			parameters += (offset.ToString() == ""||offset.ToString() == "-1") ? "" : ";offset" + ":" + offset;
			JSCore.Api("questions.getAnswerVotes", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Отмечает ответы как просмотренные.
		/// </summary>
		/// <param name="aids"> </param>
		/// <param name="callback"></param>
		public static void QuestionsMarkAsViewed(string aids, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// An aids value of "" or "-1" sends no parameters at all.
			string parameters = (aids.ToString() == ""||aids.ToString() == "-1") ? "" : "aids" + ":" + aids;
			JSCore.Api("questions.markAsViewed", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
	}
}
