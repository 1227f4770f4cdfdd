/*
 * Contract for a quest-taking agent, exposed only through its id string.
 */
namespace QuestSystem
{
    public interface IQuestAgent
    {
        string AgentId { get; }
    }
}
