/*
 * Wraps a serializable record of share post fields in a holder whose record reference is fixed at
 * construction.
 */
using System.Collections.Generic;

namespace Platforms {
    public class Post {
        /// <summary>
        /// Only the reference is fixed; the PostData fields stay public and writable.
        /// </summary>
        public Post.PostData Data { get; private set; }

        public Post(PostData data) {
            Data = data;
        }

        /// <summary>
        /// Unity's serializer skips Dictionary fields, so data is lost whenever Unity serializes
        /// this class.
        /// </summary>
        [System.Serializable]
        public class PostData {
            public string namePost;
            public string url; // юрл для открытия страницы приглашения
            public string shortMessageFromUser; // сообщение, для андроида
            public string messageFromUser; // Всем сообщение! 
            public string title;
            public string desc;
            public string urlImage;
            public Dictionary<string, string> data;
        }
    }
}
