/*
 * Builds the secure.* requests: each method joins its arguments into one "key:value" list
 * separated by ';', takes the callback's method name as the handler name, and hands both with the
 * request name to JSCore.Api. Free text (message, status, value, description) goes through
 * JSCore.Escape, while ids, timestamps and keys are appended as given. Optional arguments are left
 * out when they print as "" or "-1", so an int argument is dropped only at -1 and a string at ""
 * or "-1".
 */
using UnityEngine;
using VK.Core;

namespace VK.VKApi
{
    /// <summary>
    /// Has no access modifier, so it is internal and only callable inside its own assembly.
    /// </summary>
    static class VKSecure
    {
        public static void SecureSendNotification(string timestamp, int random, string uids, string message, ResponseCallback callback)
        {
            // The handler name comes from the delegate's method text: the first five characters
            // are dropped and everything from the first '(' on is cut, so a method printed as
            // "Void OnStatus(...)" yields "OnStatus". Every method below repeats this step.
            string str = callback.Method.ToString().Remove(0, 5);
            // Parameters travel as one "key:value;key:value" string. The message is escaped, but a
            // ';' inside uids changes how the pairs split, so callers must keep it out of uids.
            string _params = "timestamp:" + timestamp + ";random:" + random + ";uids:" + uids + ";message:" + JSCore.Escape(message);
            JSCore.Api("secure.sendNotification", _params, str.Substring(0, str.IndexOf('(')));
        }

        public static void SecureSaveAppStatus(string timestamp, int random, int uid, string status, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // Only status is escaped; uid is always sent, so this call has no way to omit it.
            string _params = "timestamp:" + timestamp + ";random:" + random + ";uid:" + uid + ";status:" + JSCore.Escape(status);
            JSCore.Api("secure.saveAppStatus", _params, str.Substring(0, str.IndexOf('(')));
        }

        public static void SecureGetAppStatus(string timestamp, int random, int uid, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // With timestamp "T", random 7 and uid 5 this gives "timestamp:T;random:7;uid:5".
            string _params = "timestamp:" + timestamp + ";random:" + random + ";uid:" + uid;
            JSCore.Api("secure.getAppStatus", _params, str.Substring(0, str.IndexOf('(')));
        }

        public static void SecureGetAppBalance(string timestamp, int random, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            string _params = "timestamp:" + timestamp + ";random:" + random;
            // No user is involved, so only the timestamp and random pair is sent.
            JSCore.Api("secure.getAppBalance", _params, str.Substring(0, str.IndexOf('(')));
        }

        public static void SecureGetBalance(string timestamp, int random, int uid, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            string _params = "timestamp:" + timestamp + ";random:" + random + ";uid:" + uid;
            // Same fields as SecureGetAppStatus; only the request name differs.
            JSCore.Api("secure.getBalance", _params, str.Substring(0, str.IndexOf('(')));
        }

        public static void SecureWithdrawVotes(string timestamp, int random, int uid, int votes, int test_mode, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // test_mode is an int, so its text is never empty; only -1 leaves it out, and 0 is
            // still sent as ";test_mode:0".
            string _params = "timestamp:" + timestamp + ";random:" + random + ";uid:" + uid + ";votes:" + votes + (test_mode.ToString() == "" || test_mode.ToString() == "-1" ? "" : ";test_mode:" + test_mode);
            JSCore.Api("secure.withdrawVotes", _params, str.Substring(0, str.IndexOf('(')));
        }

        public static void SecureGetTransactionsHistory(string timestamp, int random, TransactionType type, int uid_from, int uid_to, string date_from, string date_to, int limit, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // Every filter after random is optional. For example uid_from 12, uid_to -1, date_from
            // "", date_to "-1" and limit 10 add only ";uid_from:12" and ";limit:10" besides type.
            // type is dropped only when its ToString text is "" or "-1". The date strings must not
            // be null, since ToString is called on them.
            string _params = "timestamp:" + timestamp + ";random:" + random +
                (type.ToString() == "" || type.ToString() == "-1" ? "" : ";type:" + type) +
                (uid_from.ToString() == "" || uid_from.ToString() == "-1" ? "" : ";uid_from:" + uid_from) +
                (uid_to.ToString() == "" || uid_to.ToString() == "-1" ? "" : ";uid_to:" + uid_to) +
                (date_from.ToString() == "" || date_from.ToString() == "-1" ? "" : ";date_from:" + date_from) +
                (date_to.ToString() == "" || date_to.ToString() == "-1" ? "" : ";date_to:" + date_to) +
                (limit.ToString() == "" || limit.ToString() == "-1" ? "" : ";limit:" + limit);
            JSCore.Api("secure.getTransactionsHistory", _params, str.Substring(0, str.IndexOf('(')));
        }

        public static void SecureAddRating(string timestamp, int random, int uid, int rate, string message, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // message is optional: "" or "-1" leaves it out, any other text is escaped; rate is
            // always sent.
            string _params = "timestamp:" + timestamp + ";random:" + random + ";uid:" + uid + ";rate:" + rate +
                (message.ToString() == "" || message.ToString() == "-1" ? "" : ";message:" + JSCore.Escape(message));
            JSCore.Api("secure.addRating", _params, str.Substring(0, str.IndexOf('(')));
        }

        public static void SecureSetCounter(string timestamp, int random, int uid, int counter, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            string _params = "timestamp:" + timestamp + ";random:" + random + ";uid:" + uid + ";counter:" + counter;
            // uid and counter are both required and sent as plain numbers.
            JSCore.Api("secure.setCounter", _params, str.Substring(0, str.IndexOf('(')));
        }

        public static void SecureGetSMSHistory(string timestamp, int random, int uid, string date_from, string date_to, int limit, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // Unlike the status and balance calls, uid is optional here, so -1 sends no uid key at
            // all.
            string _params = "timestamp:" + timestamp + ";random:" + random +
                (uid.ToString() == "" || uid.ToString() == "-1" ? "" : ";uid:" + uid) +
                (date_from.ToString() == "" || date_from.ToString() == "-1" ? "" : ";date_from:" + date_from) +
                (date_to.ToString() == "" || date_to.ToString() == "-1" ? "" : ";date_to:" + date_to) +
                (limit.ToString() == "" || limit.ToString() == "-1" ? "" : ";limit:" + limit);
            JSCore.Api("secure.getSMSHistory", _params, str.Substring(0, str.IndexOf('(')));
        }

        public static void SecureSendSMSNotification(string timestamp, int random, int uid, string message, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            string _params = "timestamp:" + timestamp + ";random:" + random + ";uid:" + uid + ";message:" + JSCore.Escape(message);
            JSCore.Api("secure.sendSMSNotification", _params, str.Substring(0, str.IndexOf('(')));
        }

        public static void SecureGetSMS(string timestamp, int random, int uid, string date_from, string date_to, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // Same optional scheme as SecureGetSMSHistory but without limit; a null date string
            // throws on ToString instead of being skipped.
            string _params = "timestamp:" + timestamp + ";random:" + random +
                (uid.ToString() == "" || uid.ToString() == "-1" ? "" : ";uid:" + uid) +
                (date_from.ToString() == "" || date_from.ToString() == "-1" ? "" : ";date_from:" + date_from) +
                (date_to.ToString() == "" || date_to.ToString() == "-1" ? "" : ";date_to:" + date_to);
            JSCore.Api("secure.getSMS", _params, str.Substring(0, str.IndexOf('(')));
        }

        public static void SecureSetLanguageValue(string api_id, string sig, string v, string timestamp, int random, string key, string value, string locale, string description, string format, int test_mode, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // The list starts with api_id, sig and v, which no other request here carries; key is
            // sent as given while value and description are escaped. locale, description and
            // format drop out on "" or "-1", test_mode only on -1.
            string _params = "api_id:" + api_id + ";sig:" + sig + ";v:" + v + ";timestamp:" + timestamp + ";random:" + random + ";key:" + key + ";value:" + JSCore.Escape(value) +
                (locale.ToString() == "" || locale.ToString() == "-1" ? "" : ";locale:" + locale) +
                (description.ToString() == "" || description.ToString() == "-1" ? "" : ";description:" + JSCore.Escape(description)) +
                (format.ToString() == "" || format.ToString() == "-1" ? "" : ";format:" + format) +
                (test_mode.ToString() == "" || test_mode.ToString() == "-1" ? "" : ";test_mode:" + test_mode);
            JSCore.Api("secure.setLanguageValue", _params, str.Substring(0, str.IndexOf('(')));
        }

        public static void SecureDeleteLanguageValue(string api_id, string sig, string v, string timestamp, int random, string key, string format, int test_mode, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // Same leading fields as SecureSetLanguageValue, with format and test_mode optional in
            // the same way.
            string _params = "api_id:" + api_id + ";sig:" + sig + ";v:" + v + ";timestamp:" + timestamp + ";random:" + random + ";key:" + key +
                (format.ToString() == "" || format.ToString() == "-1" ? "" : ";format:" + format) +
                (test_mode.ToString() == "" || test_mode.ToString() == "-1" ? "" : ";test_mode:" + test_mode);
            JSCore.Api("secure.deleteLanguageValue", _params, str.Substring(0, str.IndexOf('(')));
        }
    }
}
