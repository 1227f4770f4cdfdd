/*
 * Collects the objects one shot struck and the hit records for them, in two separate lists. The
 * getters return the live lists, so callers see later additions.
 */
using Common.Data.Weapons;
using DorriRo.Weapons;
using System;
using System.Collections.Generic;

namespace DorriRo.Character.Avatars
{
    public class Hit : IHit
    {
        private List<IHitable> avatars = new List<IHitable>();
        private List<HitInfo> hits = new List<HitInfo>();

        public List<IHitable> GetHitObjects()
        {
            return avatars;
        }

        public List<HitInfo> GetHitInfo()
        {
            return hits;
        }

        public void AddHitObject(IHitable obj, HitInfo hitInfo)
        {
            if (obj != null && !avatars.Contains(obj))
            {
                avatars.Add(obj);
            }

            if (hitInfo != null && !hits.Contains(hitInfo))
            {
                hits.Add(hitInfo);
            }
        }

        /// <summary>
        /// Appends both arrays as given, without the null and duplicate checks that AddHitObject
        /// applies.
        /// </summary>
        public void AddHitObjects(IHitable[] objs, HitInfo[] hits)
        {
            avatars.AddRange(objs);
            this.hits.AddRange(hits);
        }
    }
}
