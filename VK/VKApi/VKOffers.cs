using System;
using VK.Core;
namespace VK.VKApi {
	internal static class VKOffers {
		/// <summary>
		/// Редактирует сообщение отклика о взаимной симпатии.
		/// </summary>
		/// <param name="message"> </param>
		/// <param name="callback"></param>
		public static void OffersEdit(string message, ResponseCallback callback) {
			// Method.ToString() gives the signature, e.g. "Void OnVkResponse(System.String)".
			// Dropping the first 5 characters removes "Void " and leaves
			// "OnVkResponse(System.String)". This works only for callbacks whose return type
			// prints as "Void ".
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// Parameters travel as one string: ':' joins a key to its value and ';' separates
			// pairs. The value is escaped, so a ';' inside it stays part of the message.
			string parameters = "message" + ":" + JSCore.Escape(message);
			// The text before '(' is the bare method name, e.g. "OnVkResponse". The bridge reports
			// the result to the callback by this name. If there is no '(', IndexOf returns -1 and
			// Substring throws ArgumentOutOfRangeException.
			JSCore.Api("offers.edit", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Открывает приложение.
		/// </summary>
		/// <param name="callback"></param>
		public static void OffersOpen(ResponseCallback callback) {
			// The same name extraction as in OffersEdit. A null callback throws
			// NullReferenceException here, before any call is made.
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// offers.open takes no arguments, so an empty parameter string is sent.
			string parameters = "";
			JSCore.Api("offers.open", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Закрывает открытое в данный момент приложение.
		/// </summary>
		/// <param name="callback"></param>
		public static void OffersClose(ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			string parameters = "";
			JSCore.Api("offers.close", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Показывает окно с анкетами пользователей.
		/// </summary>
		/// <param name="uids"> </param>
		/// <param name="callback"></param>
		public static void OffersGet(string uids, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// "" or "-1" means "not given" and leaves the key out entirely. A null uids throws on
			// ToString() rather than being treated as empty.
			string parameters = (uids.ToString() == ""||uids.ToString() == "-1") ? "" : "uids" + ":" + uids;
			JSCore.Api("offers.get", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Позволяет осуществлять поиск подходящих для оффера людей по различным полям.   Также, если эти аргументы пропущены, то вернутся анкеты, подходящие текущему пользователю. NOTE:   <table>     <tr>       <td>count</td> <td> — </td>       <td>Количество анкет для обработки (необязательный параметр, для офферов   устанавливается серверное ограничение в      10-13 анкет, которые считаются одним запросом. Сделано, чтобы локальные   офферы не тормозились. </td>     </tr>     <tr>       <td>text</td><td> — </td>       <td>Строка поискового запроса (необязательный параметр, если параметры   ранжирования выключены). </td>     </tr>     <tr>       <td>age_from</td><td> — </td> <td>Возраст, с которого будет проводиться поиск (возможные значения: от 12   до 99).</td>     </tr>     <tr>       <td>age_to</td><td> — </td> <td>Возраст, до которого будет проводиться поиск (возможные значения: от 12   до 99).</td>     </tr>     <tr>       <td>city</td><td> — </td> <td>Идентификатор родного города (если данный параметр не указан, поиск будет   вестись по всем городам).</td>     </tr>     <tr>        <td>country</td> <td> — </td>       <td>Идентификатор родной страны (если данный параметр не указан, поиск будет   вестись по всем странам).</td>     </tr>     <tr>        <td>sex</td> <td> — </td> <td>Пол (если данный параметр не указан, поиск будет вестись по всем   пользователям).</td>     </tr>     <tr>       <td>online</td><td> — </td>       <td>Если указано '1', поиск осуществляется только среди пользователей, которые   сейчас находятся в сети.</td>     </tr>     <tr>       <td>photo</td> <td> — </td>      <td>Если указано '1', поиск осуществляется только среди людей у которых есть   фотография.</td>     </tr>     <tr>       <td>university</td><td> — </td>       <td>Идентификатор университета.</td>     </tr>     <tr>      <td>edu_form</td> <td> — </td>       <td>Форма обучения.</td>     </tr>     <tr>       <td>edu_status</td> <td> — </td>       <td>Статус.</td>     </tr>     <tr>       <td>school</td> <td> — </td>       <td>Идентификатор школы.</td>     </tr>     <tr>       <td>district</td> <td> — </td>       <td>Идентификатор района города.</td>     </tr>     <tr>       <td>station</td> <td> — </td>       <td>Идентификатор станции метро.</td>     </tr>     <tr>       <td>group</td> <td> — </td>       <td>Идентификатор группы, список участников которой следует сформировать для   поиска людей.</td>     </tr>     <tr>       <td>company</td> <td> — </td>       <td>Текущее место работы (название компании).</td>     </tr>     <tr>       <td>position</td> <td> — </td>       <td>Должность (название).</td>     </tr>     <tr>       <td>religion</td> <td> — </td>       <td>Религиозные взгляды пользователя.</td>     </tr>     <tr>       <td>interests</td> <td> — </td>       <td>Интересы пользователя.</td>     </tr>     <tr>       <td>name</td> <td> — </td>       <td>Полное имя пользователя.</td>     </tr>   </table>    Или можно явным образом задать один из важных параметров,   используемых в ранжировании результатов поиска:   <table>     <tr>       <td>relation</td><td> — </td>       <td>семейное положение пользователя (возможные значения: 1 — не женат (не   замужем); 2 — встречается; 3 — помолвлен(а); 4 — женат (замужем); 5 — всё   сложно; 6 — в активном поиске; 7 — влюблен(а); 8 — в гражданском браке);</td>      </tr>     <tr>       <td>current_city</td><td> — </td>       <td>текущий город;</td>     </tr>     <tr>      <td>home_town</td> <td> — </td>       <td>родной город;</td>     </tr>     <tr>       <td>current_country</td><td> — </td>       <td>текущая страна;</td>     </tr>     <tr>       <td>home_country</td><td> — </td>       <td>родная страна.</td>     </tr>   </table> </summary>
		/// <param name="callback"></param>
		public static void OffersSearch(int count, string text, int age_from, int age_to, int city, int country, int sex, string online, string photo, int status, int politic, int university, int edu_form, int edu_status, int school, int district, int station, int group, string company, string position, string religion, string interests, string name, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// An int's ToString() is never "", so for int arguments only -1 drops the key. For
			// example, count = 10 gives "count:10", and count = -1 gives nothing.
			var parameters = (count.ToString() == ""||count.ToString() == "-1") ? "" : "count" + ":" + count;
			// Every key after the first is prefixed with ';' so the pairs stay separated. A null
			// string argument throws on ToString().
			parameters += (text.ToString() == ""||text.ToString() == "-1") ? "" : ";text" + ":" + JSCore.Escape(text);
			parameters += (age_from.ToString() == ""||age_from.ToString() == "-1") ? "" : ";age_from" + ":" + age_from;
			parameters += (age_to.ToString() == ""||age_to.ToString() == "-1") ? "" : ";age_to" + ":" + age_to;
			parameters += (city.ToString() == ""||city.ToString() == "-1") ? "" : ";city" + ":" + city;
			parameters += (country.ToString() == ""||country.ToString() == "-1") ? "" : ";country" + ":" + country;
			parameters += (sex.ToString() == ""||sex.ToString() == "-1") ? "" : ";sex" + ":" + sex;
			parameters += (online.ToString() == ""||online.ToString() == "-1") ? "" : ";online" + ":" + online;
			parameters += (photo.ToString() == ""||photo.ToString() == "-1") ? "" : ";photo" + ":" + photo;
			// status and politic are sent as well, even though the summary table does not list
			// them. Their omit rule is the same -1.
			parameters += (status.ToString() == ""||status.ToString() == "-1") ? "" : ";status" + ":" + status;
			parameters += (politic.ToString() == ""||politic.ToString() == "-1") ? "" : ";politic" + ":" + politic;
			parameters += (university.ToString() == ""||university.ToString() == "-1") ? "" : ";university" + ":" + university;
			parameters += (edu_form.ToString() == ""||edu_form.ToString() == "-1") ? "" : ";edu_form" + ":" + edu_form;
			parameters += (edu_status.ToString() == ""||edu_status.ToString() == "-1") ? "" : ";edu_status" + ":" + edu_status;
			parameters += (school.ToString() == ""||school.ToString() == "-1") ? "" : ";school" + ":" + school;
			parameters += (district.ToString() == ""||district.ToString() == "-1") ? "" : ";district" + ":" + district;
			parameters += (station.ToString() == ""||station.ToString() == "-1") ? "" : ";station" + ":" + station;
			parameters += (group.ToString() == ""||group.ToString() == "-1") ? "" : ";group" + ":" + group;
			parameters += (company.ToString() == ""||company.ToString() == "-1") ? "" : ";company" + ":" + JSCore.Escape(company);
			parameters += (position.ToString() == ""||position.ToString() == "-1") ? "" : ";position" + ":" + JSCore.Escape(position);
			parameters += (religion.ToString() == ""||religion.ToString() == "-1") ? "" : ";religion" + ":" + JSCore.Escape(religion);
			parameters += (interests.ToString() == ""||interests.ToString() == "-1") ? "" : ";interests" + ":" + JSCore.Escape(interests);
			// The order of keys follows the parameter list. For example, count = 5, sex = 1 and
			// everything else omitted gives "count:5;sex:1".
			parameters += (name.ToString() == ""||name.ToString() == "-1") ? "" : ";name" + ":" + JSCore.Escape(name);
			JSCore.Api("offers.search", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает список полученных приглашений.
		/// </summary>
		/// <param name="count"> </param>
		/// <param name="offset"> </param>
		/// <param name="callback"></param>
		public static void OffersGetInboundResponses(int count, int offset, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// Both count and offset are optional. Passing -1 for each sends an empty parameter
			// string.
			string parameters = (count.ToString() == ""||count.ToString() == "-1") ? "" : "count" + ":" + count;
			parameters += (offset.ToString() == ""||offset.ToString() == "-1") ? "" : ";offset" + ":" + offset;
			JSCore.Api("offers.getInboundResponses", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Возвращает количество отправленных приглашений.
		/// </summary>
		/// <param name="count"> </param>
		/// <param name="offset"> </param>
		/// <param name="callback"></param>
		public static void OffersGetOutboundResponses(int count, int offset, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// The same optional-pair rule as OffersGetInboundResponses.
			string parameters = (count.ToString() == ""||count.ToString() == "-1") ? "" : "count" + ":" + count;
			parameters += (offset.ToString() == ""||offset.ToString() == "-1") ? "" : ";offset" + ":" + offset;
			JSCore.Api("offers.getOutboundResponses", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Подтверждает взаимную симпатию.
		/// </summary>
		/// <param name="uid"> </param>
		/// <param name="callback"></param>
		public static void OffersAccept(int uid, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// uid is always sent, because there is no -1 check on it.
			string parameters = "uid" + ":" + uid;
			JSCore.Api("offers.accept", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Отказывается от взаимной симпатии.
		/// </summary>
		/// <param name="uid"> </param>
		/// <param name="callback"></param>
		public static void OffersRefuse(string api_id, string sig, string v, int uid, string format, int test_mode, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// The required values are concatenated unchanged, so a null string here contributes
			// nothing after its key, e.g. "api_id:;sig:...".
			string parameters = "api_id" + ":" + api_id + ";sig" + ":" + sig + ";v" + ":" + v + ";uid" + ":" + uid;
			parameters += (format.ToString() == ""||format.ToString() == "-1") ? "" : ";format" + ":" + format;
			// test_mode = -1 leaves the key out. Any other value, including 0, is sent.
			parameters += (test_mode.ToString() == ""||test_mode.ToString() == "-1") ? "" : ";test_mode" + ":" + test_mode;
			JSCore.Api("offers.refuse", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Устанавливает флаг о просмотре полученного приглашения.
		/// </summary>
		/// <param name="uids"> </param>
		/// <param name="api_id"> </param>
		/// <param name="sig"> </param>
		/// <param name="v"> </param>
		/// <param name="format"> </param>
		/// <param name="test_mode"> </param>
		/// <param name="callback"></param>
		public static void OffersSetResponseViewed(string api_id, string sig, string v, string uids, string format, int test_mode, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			// uids is passed through as one value. A list inside it must not use ';' or ':', since
			// those are the pair and key separators.
			string parameters = "api_id" + ":" + api_id + ";sig" + ":" + sig + ";v" + ":" + v + ";uids" + ":" + uids;
			parameters += (format.ToString() == ""||format.ToString() == "-1") ? "" : ";format" + ":" + format;
			parameters += (test_mode.ToString() == ""||test_mode.ToString() == "-1") ? "" : ";test_mode" + ":" + test_mode;
			JSCore.Api("offers.setResponseViewed", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
		/// <summary>
		/// Аннулирует ранее произведенный отказ от взаимной симпатии.
		/// </summary>
		/// <param name="uids"> </param>
		/// <param name="api_id"> </param>
		/// <param name="sig"> </param>
		/// <param name="v"> </param>
		/// <param name="format"> </param>
		/// <param name="test_mode"> </param>
		/// <param name="callback"></param>
		public static void OffersDeleteResponses(string api_id, string sig, string v, string uids, string format, int test_mode, ResponseCallback callback) {
			string tempStr = callback.Method.ToString().Remove(0, 5);
			string parameters = "api_id" + ":" + api_id + ";sig" + ":" + sig + ";v" + ":" + v + ";uids" + ":" + uids;
			parameters += (format.ToString() == ""||format.ToString() == "-1") ? "" : ";format" + ":" + format;
			parameters += (test_mode.ToString() == ""||test_mode.ToString() == "-1") ? "" : ";test_mode" + ":" + test_mode;
			JSCore.Api("offers.deleteResponses", parameters, tempStr.Substring(0, tempStr.IndexOf('(')));
		}
	}
}
