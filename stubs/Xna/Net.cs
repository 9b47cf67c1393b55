// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Net packets, see README.md: a BinaryWriter and
// a BinaryReader over a memory stream, with no numeric overloads of their own.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter() : base(new MemoryStream()) { }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader() : base(new MemoryStream()) { }
    }
}
