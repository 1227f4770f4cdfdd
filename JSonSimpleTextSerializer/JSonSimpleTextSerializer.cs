/*
 * Converts objects to and from indented JSON text, either on a stream or in a string. The stream
 * methods build a new serializer for each call, the string Serialize goes through the stream one,
 * and the string Deserialize uses JsonConvert with only type-name handling set.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using System.Runtime.Serialization.Formatters;

public class JSonSimpleTextSerializer : IDisposable {
	public void Serialize (object obj, Stream targetStream)
	{
		using (TextWriter textWriter = new StreamWriter (	targetStream)) {
			using (var writer = new JsonTextWriter (textWriter)) {
				writer.Formatting = Formatting.Indented;
				writer.CloseOutput = false;
				var serializer = new JsonSerializer ();
				serializer.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
				// Auto writes a type name only where the runtime type differs from the declared
				// one, and Deserialize reads these back because it accepts type names.
				serializer.TypeNameHandling = TypeNameHandling.Auto;
				serializer.DefaultValueHandling = DefaultValueHandling.Ignore;
				serializer.TypeNameAssemblyFormat = FormatterAssemblyStyle.Simple;
				try {					
					serializer.Serialize (writer, obj);
				} finally {					
					writer.Flush ();
					targetStream.Flush ();
					writer.Close ();
					// Closing the StreamWriter also closes targetStream, even though CloseOutput
					// is false on the JSON writer.
					textWriter.Close ();
				}
			}
		}
	}

	public T Deserialize<T>(Stream	dataStream)
	{
		using (TextReader	targetWriter =	new	StreamReader (dataStream)) {
			using	(var	reader =	new	JsonTextReader (targetWriter)) {
				reader.CloseInput =	false;
				var	serializer	= new	JsonSerializer ();
				serializer.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
				serializer.TypeNameHandling = TypeNameHandling.All;
				serializer.DefaultValueHandling = DefaultValueHandling.Ignore;
				try {
					return serializer.Deserialize<T> (reader);
				} finally {
					targetWriter.Close ();
					reader.Close ();
				}
			}
		}
	}

	public string	Serialize(object	obj)
	{
		using (MemoryStream	strm = new	MemoryStream())
		{
			Serialize (obj, strm);
			// ToArray still works after the MemoryStream has been closed by the inner call.
			return Encoding.UTF8.GetString (strm.ToArray ());
		}
	}

	public	T Deserialize<T>(string text)
	{
		var	result = JsonConvert.DeserializeObject<T> (text, new JsonSerializerSettings {
			TypeNameHandling = TypeNameHandling.All
		});
		return	result;
	}

	public	void	Dispose	()
	{

	}
}
