/*
 * Friend list data: FriendData summarises one friend, and UserFriends keeps a user's friend ids,
 * stored as JSON text through FriendsJson.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using StorageSystem;

namespace CommanderData
{
    public class FriendData
    {
        public string id;
        public string name;
        public float exp;
    }

    public class UserFriends
    {
        public string ID { get; set; }

        [StorageSystem.Preserve]
        public List<string> Friends { get; set; }

        [JsonIgnore]
        [StorageSystem.Preserve]
        public string FriendsJson
        {
            get
            {
                return JsonConvert.SerializeObject(this.Friends);
            }
            set
            {
                // There is no empty-string fallback here, unlike the CommanderInfo setters; the
                // value goes straight to the deserializer.
                this.Friends = JsonConvert.DeserializeObject<List<string>>(value); 
            }
        }
    }
}
