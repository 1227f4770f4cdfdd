/*
 * A serializable record pairing a quest snapshot and its definition with the award items still
 * outstanding.
 */
using System;
using System.Collections.Generic;
using AwardSystem;
using QuestSystem;

namespace QuestSystemUnity
{
	[Serializable]
	public class Reward
    {
    	public QuestSnapshot questSnapshot;
        public QuestData questData;
        public List<ItemData> awards;

	}
}
