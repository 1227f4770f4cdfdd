/*
 * Contract for a manager that holds Quest objects, with an init flag, command execution and change
 * notification over snapshot arrays.
 */
using System.Collections.Generic;

namespace QuestSystem
{
    public interface IQuestManager
    {
        bool IsInit { get; }
        List<Quest> Quests { get; }

        void ExecuteCommand(AgentCommand command, QuestSnapshot[] quest);
        void OnChangeQuest(string userID, QuestSnapshot[] quests);
    }
}
