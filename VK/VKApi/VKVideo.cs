using UnityEngine;
using VK.Core;

namespace VK.VKApi
{
    static class VKVideo
    {
        /// <summary>
        /// video.get(uid, width, videos, count, offset)
        /// This method returns a list of videos: not only those located on the user's wall, but also the ones that 
        /// the user added or where she is tagged.
        /// </summary>
        /// <param name="videos">ID’s of the video files of which to receive the data</param>
        /// <param name="uid">User ID</param>
        /// <param name="width">Format width: 130, 320, 640.</param>
        /// <param name="count">Number of videos to retrieve.</param>
        /// <param name="offset">Offset needed to retrieve a specific subset of videos.</param>
        public static void VideoGet(string videos, int uid, int width, int count, int offset, ResponseCallback callback)
        {
            // This expects "Void Name(...)" method text. Only the name is passed on.
            string str = callback.Method.ToString().Remove(0, 5);
            // Every field is optional. If videos is omitted, the result starts with ";uid:", so
            // the string can begin with a separator.
            string _params = (videos.ToString() == "" || videos.ToString() == "-1" ? "" : ("videos:" + videos)) +
                (uid.ToString() == "" || uid.ToString() == "-1" ? "" : (";uid:" + uid)) +
                (width.ToString() == "" || width.ToString() == "-1" ? "" : (";width:" + width)) +
                (count.ToString() == "" || count.ToString() == "-1" ? "" : (";count:" + count)) +
                (offset.ToString() == "" || offset.ToString() == "-1" ? "" : (";offset:" + offset));
            JSCore.Api("video.get", _params, str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// video.edit(vid,
        /// name,
        /// description,
        /// oid)
        /// Method for editing a video
        /// </summary>
        /// <param name="vid">ID of the video file to be edited.</param>
        /// <param name="oid">ID of the user or group that owns the file.</param>
        /// <param name="name">New name for the video.</param>
        /// <param name="desc">New description for the video file.</param>
        public static void VideoEdit(int vid, int oid, string name, string desc, string format, int test_mode, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // vid, oid, name and desc are always sent. name and desc must avoid ';' and ':'.
            string _params = "vid:" + vid + ";oid:" + oid + ";name:" + JSCore.Escape(name) + ";desc:" + JSCore.Escape(desc) +
                (format.ToString() == "" || format.ToString() == "-1" ? "" : ";format:" + format) +
                (test_mode.ToString() == "" || test_mode.ToString() == "-1" ? "" : ";test_mode:" + test_mode);
            JSCore.Api("video.edit", _params, str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// video.add(vid,
        /// owner_id)
        /// Method copies a video from the profile or group of a friend into the profile of the current user.
        /// </summary>
        /// <param name="vid">Video file ID.</param>
        /// <param name="oid">User or community ID for which the video file will be
        /// copied.</param>
        public static void VideoAdd(int vid, int oid, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // Both ids are always sent, including -1.
            string _params = "vid:" + vid + ";oid:" + oid;
            JSCore.Api("video.add", _params, str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// Method is used to delete a video.
        /// </summary>
        /// <param name="vid">ID of the video file to be deleted.</param>
        /// <param name="oid">ID of the user or group that owns the file.</param>
        public static void VideoDelete(int vid, int oid, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // No sentinel check applies here, so -1 is sent literally.
            string _params = "vid:" + vid + ";oid:" + oid;
            JSCore.Api("video.delete", _params, str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// Method returns a list of video files based on the search criteria.
        /// </summary>
        /// <param name="q">Search query string (e.g., “The Beatles”).</param>
        /// <param name="sort">Sort order: (SortType.DATE - by date added, SortType.DURATION - by duration).</param>
        /// <param name="hd">If not equal to 0, returns only HD-videos.</param>
        /// <param name="count">Number of videos to return.</param>
        /// <param name="offset">Offset needed to retrieve a specific subset of video files.</param>
        public static void VideoSearch(string q, SortType sort, int hd, int count, int offset, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // q is always sent, even when empty. sort is an enum and is tested by its printed
            // name.
            string _params = "q:" + JSCore.Escape(q) +
                (sort.ToString() == "" || sort.ToString() == "-1" ? "" : (";sort:" + sort)) +
                (hd.ToString() == "" || hd.ToString() == "-1" ? "" : (";hd:" + hd)) +
                (count.ToString() == "" || count.ToString() == "-1" ? "" : (";count:" + count)) +
                (offset.ToString() == "" || offset.ToString() == "-1" ? "" : (";offset:" + offset));
            JSCore.Api("video.search", _params, str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// Returns a list of video files that the specified user has uploaded or been tagged in.
        /// </summary>
        /// <param name="uid">User or community ID.</param>
        /// <param name="offset">Offset needed to retrieve a specific subset of video files.</param>
        /// <param name="count">Number of video files to return.</param>
        public static void VideoGetUserVideoS(int uid, int offset, int count, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // When uid is -1, the string starts with ";offset:". Both offset and count follow the
            // same -1 rule.
            string _params = (uid.ToString() == "" || uid.ToString() == "-1" ? "" : ("uid:" + uid)) +
                (offset.ToString() == "" || offset.ToString() == "-1" ? "" : ";offset:" + offset) +
                (count.ToString() == "" || count.ToString() == "-1" ? "" : ";count:" + count);
            JSCore.Api("video.getUserVideoS", _params, str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// Method returns a list of comments on the video.
        /// </summary>
        /// <param name="vid">Video file ID.</param>
        /// <param name="owner_id">Video file owner ID. 
        /// Use a negative value to designate a community ID.</param>
        /// <param name="offset">Offset needed to return a specific subset of comments.</param>
        /// <param name="count">Number of comments to return.</param>
        public static void VideoGetComments(int vid, int owner_id, int offset, int count, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // vid is always sent first. A negative community owner_id other than -1 is still sent;
            // only -1 itself is dropped.
            string _params = "vid:" + vid + (owner_id.ToString() == "" || owner_id.ToString() == "-1" ? "" : (";owner_id:" + owner_id)) +
                (offset.ToString() == "" || offset.ToString() == "-1" ? "" : (";offset:" + offset)) +
                (count.ToString() == "" || count.ToString() == "-1" ? "" : (";count:" + count));
            JSCore.Api("video.getComments", _params, str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// Method adds a new comment on the video.
        /// </summary>
        /// <param name="vid">Video file ID.</param>
        /// <param name="owner_id">Video file owner ID (current user’s ID).</param>
        /// <param name="message">New comment text.</param>
        public static void VideoCreateComment(int vid, int owner_id, string message, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // message is always appended last, even when empty.
            string _params = "vid:" + vid + (owner_id.ToString() == "" || owner_id.ToString() == "-1" ? "" : (";owner_id:" + owner_id)) + ";message:" + JSCore.Escape(message);
            JSCore.Api("video.createComment", _params, str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// Edits the text of a comment on a video, if the time from posting is not more than 24 hours.
        /// </summary>
        /// <param name="owner_id">Video file owner ID (current user’s ID).</param>
        /// <param name="cid">comment ID.</param>
        /// <param name="message">New comment text.</param>
        public static void VideoEditComment(int owner_id, string cid, string message, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // When owner_id is -1, the string begins with ";cid:". cid is a string here, unlike in
            // VideoDeleteComment.
            string _params = (owner_id.ToString() == "" || owner_id.ToString() == "-1" ? "" : ("owner_id:" + owner_id)) + (";cid:" + cid) + (";message:" + JSCore.Escape(message));
            JSCore.Api("video.editComment", _params, str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// Method deletes a comment on a video.
        /// </summary>
        /// <param name="owner_id">Video file owner ID.</param>
        /// <param name="cid">Comment ID.</param>
        public static void VideoDeleteComment(int owner_id, int cid, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // cid is always sent; only owner_id can drop out.
            string _params = (owner_id.ToString() == "" || owner_id.ToString() == "-1" ? "" : ("owner_id:" + owner_id)) + (";cid:" + cid) ;
            JSCore.Api("video.deleteComment", _params, str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// vvideo.getTags(oid,
        /// vid)
        /// Method returns a list of tagged users based on the target video.
        /// </summary>
        /// <param name="owner_id">Video file owner ID. 
        /// Use a negative value to designate a community ID.</param>
        /// <param name="vid">Video file ID.</param>
        public static void VideoGetTags(int owner_id, int vid, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // vid is always sent, and owner_id -1 omits the owner.
            string _params = (owner_id.ToString() == "" || owner_id.ToString() == "-1" ? "" : ("owner_id:" + owner_id)) + (";vid:" + vid);
            JSCore.Api("video.getTags", _params, str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// Method used to tag a user.
        /// </summary>
        /// <param name="owner_id">Video file ID with the tag.</param>
        /// <param name="vid">Video file ID with the tag.</param>
        /// <param name="uid">tag ID.</param>
        public static void VideoPutTag(int owner_id, int vid, int uid, ResponseCallback callback) 
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // vid and uid are always sent after the optional owner_id.
            string _params = (owner_id.ToString() == "" || owner_id.ToString() == "-1" ? "" : ("owner_id:" + owner_id)) + ";vid:" + vid + ";uid:" + uid;
            JSCore.Api("video.putTag", _params, str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// Removes a tag from a video.
        /// </summary>
        /// <param name="owner_id">Video file ID with the tag.</param>
        /// <param name="vid">Video file ID with the tag.</param>
        /// <param name="tag_id">Tag ID.</param>
        public static void VideoRemoveTag(int owner_id, int vid, int tag_id, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // tag_id is always sent, even when it is -1.
            string _params = (owner_id.ToString() == "" || owner_id.ToString() == "-1" ? "" : ("owner_id:" + owner_id)) + ";vid:" + vid + ";tag_id:" + tag_id;
            JSCore.Api("video.removeTag", _params, str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// Saves a new video file on VK after it has been uploaded via the special upload link.
        /// </summary>
        /// <param name="name">New video file name.</param>
        /// <param name="description">New video file description.</param>
        /// <param name="gid">Community ID (if not set, the video will be added to the current user’s page).</param>
        public static void VideoSave(string name, string description, int gid, ResponseCallback callback) 
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // name and description must be non-null because ToString() is called on each. A gid of
            // -1 places the video on the current user's page.
            string _params = (name.ToString() == "" || name.ToString() == "-1" ? "" : "name:" + JSCore.Escape(name)) + (description.ToString() == "" || description.ToString() == "-1" ? "" : ";description:" + JSCore.Escape(description)) +
                (gid.ToString() == "" || gid.ToString() == "-1" ? "" : (";gid:" + gid));
            JSCore.Api("video.save", _params, str.Substring(0, str.IndexOf('(')));
        }
    }
}
