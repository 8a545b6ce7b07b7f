/*
 * Decode wraps the bytes from offset onward in a MemoryStream whose Position starts at zero, so
 * Position gives the number of bytes consumed to add to offset.
 */
using System.IO;

namespace CyleVia.Coding.Coders
{
    public class Int64Coder : ICoder
    {
        public int Encode(FastTemplateItem item, Stream ost)
        {
            IntCoder.EncodeSigned(ost, System.Convert.ToInt64(item.Current));
            return 0;
        }

        public int Decode(byte[] encoded, int offset, FastTemplateItem item)
        {
            var ms = new MemoryStream(encoded, offset, encoded.Length - offset);
            item.Current = IntCoder.DecodeSigned(ms);
            return offset + (int)ms.Position;
        }
    }
}
