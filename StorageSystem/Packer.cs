using System;
using System.IO;
using System.Linq;
using ProtoBuf.Meta;

namespace StorageSystem
{
	/// <summary>
	/// Packs data to protobuf bytes. The types of the precompiled GameDataSerializer go through it;
	/// any other type goes through the runtime model built from its attributes.
	/// </summary>
	public static class Packer
	{
		private static readonly GameDataSerializer precompiled = new GameDataSerializer();

		private static TypeModel ModelFor(Type type)
		{
			return precompiled.IsDefined(type) ? (TypeModel)precompiled : RuntimeTypeModel.Default;
		}

		public static byte[] Pack<T>(T data)
		{
			using (var stream = new MemoryStream())
			{
				ModelFor(typeof(T)).Serialize(stream, data);
				return stream.ToArray();
			}
		}

		public static T Unpack<T>(byte[] data)
		{
			using (var stream = new MemoryStream(data))
			{
				return (T)ModelFor(typeof(T)).Deserialize(stream, null, typeof(T));
			}
		}

		/// <summary>
		/// The packed bytes as hex text, two upper-case digits a byte.
		/// </summary>
		public static string PackString<T>(T data)
		{
			return BitConverter.ToString(Pack(data)).Replace("-", "");
		}

		public static byte[] StringToByte(string data)
		{
			if (string.IsNullOrEmpty(data))
				return new byte[0];
			return Enumerable.Range(0, data.Length / 2).Select(i => Convert.ToByte(data.Substring(i * 2, 2), 16)).ToArray();
		}
	}
}
