/*
 * Carries one map's state and keeps its entity snapshots in Map as an uppercase hex string.
 * WriteEntites wraps the list in a Package, packs it to bytes and hex-encodes them. ReadEntites
 * undoes those steps in reverse order.
 */
using System;
using System.Collections.Generic;
using StorageSystem;
using System.Linq;

namespace StrategyMapData
{
	public class MapStateMessage
	{
		[Preserve] public int ID { get; set; }
		[Preserve] public int Version { get; set; }
		[Preserve] public string Map { get; set; }
		[Preserve] public string Name { get; set; }
		[Preserve] public List<string> Players { get; set; }
		[Preserve] public List<PlayerStrategyMap> PlayersMap { get; set; }

		[Preserve]
		public MapStateMessage()
		{
		}

		public List<IMapContentSnapshot> ReadEntites()
		{
			// A null or empty Map becomes an empty byte array, and that array is still handed to
			// Packer.Unpack.
			return Packer.Unpack<Package<List<IMapContentSnapshot>>>(StringToByte(Map)).data;
		}

		public void WriteEntites(List<IMapContentSnapshot> data)
		{
			Package<List<IMapContentSnapshot>> package = new Package<List<IMapContentSnapshot>>();
			package.data = data;
			Map = ByteArrayToString(Packer.Pack<Package<List<IMapContentSnapshot>>>(package));
		}

		private byte[] StringToByte(string data)
		{
			if (!string.IsNullOrEmpty(data)) {
				// Each even offset reads two hex digits as one byte, so "0AFF" gives {0x0A, 0xFF}.
				// An odd-length string makes the last Substring throw.
				return Enumerable.Range(0, data.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(data.Substring(x, 2), 16)).ToArray();
			} else
				return new byte[0];
		}

		public static string ByteArrayToString(byte[] ba)
		{
			string hex = BitConverter.ToString(ba);
			// BitConverter yields "0A-FF", and removing the dashes leaves "0AFF", the form that
			// StringToByte parses.
			return hex.Replace("-","");
		}
	}
}
