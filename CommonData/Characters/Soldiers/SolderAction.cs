namespace Common.Data.Characters.Soldiers
{
    /// <summary>
    /// A soldier's action in an avatar snapshot; no caller names a member.
    /// </summary>
    public enum SolderAction
    {
    }
}
