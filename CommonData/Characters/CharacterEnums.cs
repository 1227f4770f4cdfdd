using System;

namespace Common.Data.Characters
{
    public enum BodyPart
    {
        Body,
        Head,
        Spine
    }

    /// <summary>
    /// A character's stances; weapon settings are picked by these flags.
    /// </summary>
    [Flags]
    public enum CharacterState
    {
        Sit = 1,
        Lying = 2,
        Sighting = 4
    }
}
