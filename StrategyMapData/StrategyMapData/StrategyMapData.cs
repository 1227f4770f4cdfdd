/*
 * Defines the map-content snapshots that are serialized through protobuf as one polymorphic
 * interface contract. IMapContentSnapshot declares the shared ID, KindID, State and Subsnapshots
 * as fields 1 to 4. The ProtoInclude tags 100 to 103 pick the concrete class when a
 * List<IMapContentSnapshot> is packed or unpacked. Each class implements the shared properties
 * without its own ProtoMember attributes and adds its own numbered fields. SideTroop is a separate
 * enum with three values.
 */
using System.Collections.Generic;
using ProtoBuf;
using StorageSystem;

namespace StrategyMapData
{
	/// <summary>
	/// Tags 100 to 103 must stay unique and unchanged. A new snapshot class needs its own include
	/// here to round-trip through the list that MapStateMessage packs.
	/// </summary>
	[ProtoContract]
	[ProtoInclude(100, typeof(MapSnapshot))]
	[ProtoInclude(101, typeof(TroopSnapshot))]
	[ProtoInclude(102, typeof(TerritorySnapshot))]
	[ProtoInclude(103, typeof(BuilderSnapshot))]
	public interface IMapContentSnapshot : EntitySystem.IEntitySnapshot
	{
		/// <summary>
		/// The new keyword hides the same-named member of EntitySystem.IEntitySnapshot, and an
		/// implementing class's single public property satisfies both interfaces.
		/// </summary>
		[Preserve]
		[ProtoMember(1)]
		new int ID {get;set;}
		[Preserve]
		[ProtoMember(2)]
		new string KindID {get;set;}
		[Preserve]
		[ProtoMember(3)]
		new byte State {get;set;}
		[Preserve]
		[ProtoMember(4)]
		new int[] Subsnapshots {get;set;}
	}

	[System.Serializable]
	[Preserve]
	[ProtoContract]
	public class MapSnapshot: IMapContentSnapshot
	{
		[Preserve]
		[ProtoMember(10)]
		public int[] territories;
		[Preserve]
		public int ID {get;set;}
		[Preserve]
		public string KindID {get;set;}
		[Preserve]
		public byte State {get;set;}
		[Preserve]
		public int[] Subsnapshots {get;set;}
	}

	[System.Serializable]
	[Preserve]
	[ProtoContract]
	public class TroopSnapshot: IMapContentSnapshot
	{
		/// <summary>
		/// Troop fields use numbers 10, 11, 13 and 14, and number 12 is unused in this class.
		/// </summary>
		[Preserve]
		[ProtoMember(10)]
		public float health;
		[Preserve]
		[ProtoMember(11)]
		public int Territory;
		[Preserve]
		[ProtoMember(13)]
		public string owner;
		[Preserve]
		[ProtoMember(14)]
		public int tries;
		[Preserve]
		public int ID {get;set;}
		[Preserve]
		public string KindID {get;set;}
		[Preserve]
		public byte State {get;set;}
		[Preserve]
		public int[] Subsnapshots {get;set;}
	}

	[System.Serializable]
	[Preserve]
	[ProtoContract]
	public class TerritorySnapshot: IMapContentSnapshot
	{
		[Preserve]
		[ProtoMember(10)]
		public int[] Territores;
		[Preserve]
		[ProtoMember(11)]
		public int[] Contents;
		[Preserve]
		[ProtoMember(13)]
		public string owner;
		[Preserve]
		[ProtoMember(14)]
		public int idComplex;
		[Preserve]
		public int ID {get;set;}
		[Preserve]
		public string KindID {get;set;}
		[Preserve]
		public byte State {get;set;}
		[Preserve]
		public int[] Subsnapshots {get;set;}
	}

	[System.Serializable]
	[Preserve]
	[ProtoContract]
	public class BuilderSnapshot: IMapContentSnapshot
	{
		/// <summary>
		/// Nested contract whose fields are numbered from 100 and whose start and finish times use
		/// System.DateTime directly, unlike LandedStats, which uses DateTimeProto.
		/// </summary>
		[System.Serializable]
		[ProtoContract]
		public class TaskProduction
		{
			[Preserve]
			[ProtoMember(100)]
			public string Owner;
			[Preserve]
			[ProtoMember(101)]
			public System.DateTime StartTimeProduction;
			[Preserve]
			[ProtoMember(102)]
			public System.DateTime FinishTimeProduction;
			[Preserve]
			[ProtoMember(103)]
			public int Iteration;
			[Preserve]
			[ProtoMember(104)]
			public bool ReleaseResource { get; set; }
		}
		[Preserve]
		[ProtoMember(11)]
		public int Territory;
		[Preserve]
		[ProtoMember(13)]
		public List<TaskProduction> TasksProduction;
		[Preserve]
		public int ID {get;set;}
		[Preserve]
		public string KindID {get;set;}
		[Preserve]
		public byte State {get;set;}
		[Preserve]
		public int[] Subsnapshots {get;set;}
	}

	/// <summary>
	/// Three-way troop classification that none of the snapshot classes in this file reference.
	/// </summary>
	public enum SideTroop
	{
		Self,
		Enemy,
		Other
	}
}
