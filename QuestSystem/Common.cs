/*
 * Agent commands, and the byte-backed quest status whose values Quest also uses as condition
 * stages.
 */
namespace QuestSystem
{
    public enum AgentCommand
    {
        Issue = 0,
        Refuse = 1
    }

    public enum QuestStatus : byte
    {
        None = 0,
        Issued = 1,
        Completed = 2,
        Failed = 3
    }
}
