using UnityEngine;
using VK.Core;

namespace VK.VKApi
{
    //The users API has 3 methods for working with registered users and users' friends.
    public static class VKUsers
    {
        /// <summary>
        /// The users.isAppUser(uid) method allows one to checks whether a user has installed an app.
        /// If the second parameter is omitted, the current user will be checked.
        /// </summary>
        /// <param name="uid">User id. Set to -1 to use the id of current user.</param>
        public static void IsAppUser(int uid, ResponseCallback callback)
        {
           // The callback is reduced to its bare method name. For example, "Void
           // OnIsUser(System.String)" becomes "OnIsUser".
           string str = callback.Method.ToString().Remove(0, 5);
            // -1 is the sentinel for "current user", which sends no uid at all. Any other value,
            // including 0, is sent as uid.
            if (uid == -1)
               JSCore.Api("isAppUser", "", str.Substring(0, str.IndexOf('(')));
            else
               JSCore.Api("isAppUser", "uid:" + uid, str.Substring(0, str.IndexOf('(')));

        }

        /// <summary>
        /// users.getProfiles(uids, domains, fields, name_case)
        /// Method returns basic information on a user or users.
        /// </summary>
        /// <param name="users">Comma-separated list of user identifiers or user screen names 
        /// (screen names can be used only when the "domains" parameter is set to true). 
        /// Maximum number of identifiers or screen names can be 100.</param>
        /// <param name="fields">Profile fields that are required 
        /// (see UsrFields.FIRST_NAME, UsrFields.LAST_NAME, UsrFields.NICKNAME, UsrFields.SEX, UsrFields.CITY, UsrFields.COUNTRY).</param>
        /// <param name="nameCase">Case for declension of user name and surname. May be either NameCase.NOM (default), NameCase.GEN, NameCase.DAT, 
        /// NameCase.ACC, NameCase.INS or NameCase.ABL.</param>
        /// <param name="callback"></param>
        /// <param name="useDomains">If use the domains parameter with true, the screen names list will be specified in the "uids" 
        /// parameter instead of user identifiers.</param>
        public static void GetProfiles(string users, UsrFields fields, NameCase nameCase, ResponseCallback callback, params bool[] useDomains)
        {
            // This expects the "Void Name(...)" method text shape. Without a '(' the Substring
            // call throws.
            string str = callback.Method.ToString().Remove(0, 5);
            // Only the first useDomains element counts. If it is omitted or false, the list goes
            // under "uids"; if it is true, the list goes under "domains".
            string _params = (useDomains.Length == 0 || (useDomains.Length != 0 && useDomains[0] == false) ? "uids:" : "domains:") + users +
                (fields == UsrFields.Default ? "" : (";fields:" + fields.ToString().Replace(" ", ""))) +
                (nameCase == NameCase.nom_Default ? "" : ";name_case:" + nameCase);
            JSCore.Api("getProfiles", _params, str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// This method is compatible of users.getProfiles of backend server.
        /// This method has a more strict limit on the number of requests than the other methods.
        /// No more than 3 times per second is allowed from one main window.
        /// </summary>
        /// <param name="users">Comma-separated list of user identifiers or user screen names 
        /// (screen names can be used only when the "domains" parameter is set to true). 
        /// Maximum number of identifiers or screen names can be 100.</param>
        /// <param name="fields">Profile fields that are required.
        /// An array with arbitrary subset of: nickname, sex, bdate (birthdate) city, country, timezone, photo, photo_medium, photo_big, has_mobile, rate, contacts, 
        /// education, online, counters.</param>
        /// <param name="nameCase">Case for declension of user name and surname. May be either "nom" (default), "gen", "dat", "acc", 
        /// "ins" or "abl".</param>
        /// <param name="callback"></param>
        /// <param name="useDomains"></param>
        public static void GetProfiles2(string users, UsrFields fields, NameCase nameCase, ResponseCallback callback, params bool[] useDomains)
        {
            // This is the same extraction as in GetProfiles. Only the method name reaches the page
            // side.
            string str = callback.Method.ToString().Remove(0, 5);
            // The parameters are built exactly as in GetProfiles. The two methods differ only in
            // the remote method name, "users.get".
            string _params = (useDomains.Length == 0 || (useDomains.Length != 0 && useDomains[0] == false) ? "uids:" : "domains:") + users +
                (fields == UsrFields.Default ? "" : (";fields:" + fields.ToString().Replace(" ", ""))) +
                (nameCase == NameCase.nom_Default ? "" : ";name_case:" + nameCase);
            JSCore.Api("users.get", _params, str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// The users.getUserBalance method returns balance of the current user.
        /// </summary>
        public static void GetUserBalance(ResponseCallback callback)
        {
           string str = callback.Method.ToString().Remove(0, 5);
           // No parameters are sent; the balance is always for the current user.
           JSCore.Api("getUserBalance", "" , str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// The users.getUserSettings method returns user settings.
        /// </summary>
        public static void GetUserSettings(ResponseCallback callback)
        {
           string str = callback.Method.ToString().Remove(0, 5);
           JSCore.Api("getUserSettings", "" , str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// The users.getGroups method returns the list of application user groups.
        /// </summary>
        public static void GetGroups(ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            JSCore.Api("getGroups", "", str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// The users.getGroupsFull method returns the full list of application user groups.
        /// </summary>
        public static void GetGroupsFull(ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            JSCore.Api("getGroupsFull", "", str.Substring(0, str.IndexOf('(')));
        }
    }
}
