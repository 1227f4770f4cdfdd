/*
 * Pairs one snapshot object with an avatar state so both travel as a single unit; neither field
 * can be reassigned after construction.
 */
using Common.Data.Objects;

namespace Common.Data.Characters
{
    public class NetworkSnapshotAvatar
    {
        public readonly SnapshotObject snapshotObject;
        public readonly AvatarState avatarState;

        public NetworkSnapshotAvatar(SnapshotObject snapshotObject, AvatarState avatarState)
        {
            this.snapshotObject = snapshotObject;
            this.avatarState = avatarState;
        }
    }
}
