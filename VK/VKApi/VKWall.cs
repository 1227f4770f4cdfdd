using UnityEngine;
using VK.Core;

namespace VK.VKApi
{
    /// <summary>
    /// Wall
    /// The wall API allows you to create posts using files from outside sources.
    /// </summary>
    public static class VKWall
    {
        /// <summary>
        /// Wall.getPhotoUploadServer
        /// This method contains keywords according to API description in VK site
        /// "server", "photo" and "hash". Just send that keywords to "SavePost" method.
        /// </summary>
        /// <param name="callback"></param>
        public static void GetPhotoUploadServer(ResponseCallback callback)
        {
            // The result carries "server", "photo" and "hash", which feed SavePost.
            string str = callback.Method.ToString().Remove(0, 5);
            JSCore.Api("wall.getPhotoUploadServer", "", str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// Wall.savePost
        /// Method save wall post after uploading photo from "GetPhotoUploadServer" methods
        /// </summary>
        /// <param name="wall_id">You can get this ID from "GetCurrentUser" method. Just copy "id"""</param>
        /// <param name="post_id"></param>
        /// <param name="server">"server" of "getPhotoUploadServer" method result</param>
        /// <param name="photo">"photo" of "getPhotoUploadServer" method result</param>
        /// <param name="hash">"hash" of "getPhotoUploadServer" method result</param>
        /// <param name="photo_id"></param>
        /// <param name="message">You can write something about that post wall. Optional, but is recommend writing. </param>
        /// <param name="callback"></param>
        public static void SavePost(int wall_id, string post_id, string server, string photo, string hash, string photo_id, string message, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // wall_id is always sent. Each string field is omitted only when it equals "", so null
            // is not treated the same as "".
            string _params = "wall_id:" + wall_id + (post_id == "" ? "" : (";post_id:" + post_id)) + (server == "" ? "" : (";server:" + server)) +
                ";photo:" + photo + (hash == "" ? "" : (";hash:" + hash)) + (photo_id == "" ? "" : (";photo_id:" + photo_id)) + (message == "" ? "" : (";message:" + JSCore.Escape(message)));
            JSCore.Api("wall.savePost", _params, str.Substring(0, str.IndexOf('(')));
        }
    }
}
