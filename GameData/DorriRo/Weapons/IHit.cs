/*
 * The read side of a shot's hits, plus the contract for anything that can be struck: an id, a
 * network timestamp, and OnHit with an impulse and damage.
 */
using System.Collections.Generic;
using Common.Data.Weapons;

namespace DorriRo.Weapons
{
    public interface IHit
    {
        List<IHitable> GetHitObjects();
        List<HitInfo> GetHitInfo();
    }

    public interface IHitable
    {
        string ID { get; }
        double NetworkTimeStamp { get; }
        void OnHit(Character.Avatars.ImpulsData impuls, float damage);
    }
}
