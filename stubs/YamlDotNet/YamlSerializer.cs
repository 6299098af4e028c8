// Stand-in for the pre-2.0 YamlDotNet serializer (YamlDotNet.RepresentationModel.Serialization.YamlSerializer and
// YamlSerializerModes), handing on to the serializer of the YamlDotNet package that is referenced.
using System;
using System.IO;
using YamlDotNet.Serialization;

namespace YamlDotNet.RepresentationModel.Serialization
{
	[Flags]
	public enum YamlSerializerModes
	{
		None = 0,
		// Write every object in full, never as an anchor and alias to an earlier one.
		DisableAliases = 2
	}

	public class YamlSerializer
	{
		readonly Serializer serializer;

		public YamlSerializer(YamlSerializerModes mode)
		{
			var builder = new SerializerBuilder();
			if ((mode & YamlSerializerModes.DisableAliases) != 0) builder.DisableAliases();
			serializer = builder.Build();
		}

		public void Serialize(TextWriter output, object o)
		{
			serializer.Serialize(output, o);
		}
	}
}
