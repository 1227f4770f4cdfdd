/*
 * Plain data holders for a three-component vector, a four-component quaternion and a centered
 * width-height box, all serializable by protobuf-net.
 */
using ProtoBuf;
using System;

namespace MathSystem
{
	[Serializable][ProtoContract]
	public class Vect3
	{
		[ProtoMember(1)]
		public float[] vector;

		/// <summary>
		/// Private so callers must pass components; the serializer can still create empty
		/// instances.
		/// </summary>
		private Vect3()
		{
		}

		public Vect3(float x, float y, float z)
		{
			vector = new float[] { x, y, z };
		}
	}

	[Serializable][ProtoContract]
	public class Quant
	{
		[ProtoMember(1)]
		public float[] quaternion;

		private Quant()
		{
		}

		public Quant(float x, float y, float z, float w)
		{
			// Stored in order x, y, z, w.
			quaternion = new float[] { x, y, z, w };
		}
	}

	[Serializable][ProtoContract]
	public class Container
	{
		[ProtoMember(1)]
		public Vect3 center;
		[ProtoMember(2)]
		public float width;
		[ProtoMember(3)]
		public float height;

		private Container()
		{
		}

		public Container(Vect3 center, float width, float height)
		{
			this.center = center;
			this.width = width;
			this.height = height;
		}
	}
}
