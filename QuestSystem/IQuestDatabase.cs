/*
 * Callback-based storage contract: load all quest definitions, load one user's snapshots, and save
 * a snapshot's status.
 */
using System;
using System.Collections.Generic;

namespace QuestSystem
{
    public interface IQuestDatabase
    {
        void GetQuestDatas(Action<List<QuestData>> callback);
        void GetQuestes(string idUser, Action<List<QuestSnapshot>> callback);
        void SaveQuestStatus(string idUser, QuestSnapshot questSnapshot, Action<object> success);
    }
}
