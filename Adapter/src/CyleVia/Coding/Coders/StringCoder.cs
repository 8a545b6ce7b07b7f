using System.IO;
using System.Text;
using CyleVia.Model;

namespace CyleVia.Coding.Coders
{
    /// <summary>
    /// ASCII text; the last character carries the stop bit, and a lone stop bit is an empty string.
    /// </summary>
    public class StringCoder : ICoder
    {
        public int Encode(FastTemplateItem item, Stream ost)
        {
            // A null string is written the same as an empty one.
            var bytes = Encoding.ASCII.GetBytes((string)item.Current ?? "");
            if (bytes.Length == 0)
                bytes = new byte[] { 0 };
            // The stop bit marks the last byte: "AB" becomes 0x41 0xC2, and empty becomes 0x80.
            bytes[bytes.Length - 1] |= 0x80;
            ost.Write(bytes, 0, bytes.Length);
            return 0;
        }

        public int Decode(byte[] encoded, int offset, FastTemplateItem item)
        {
            var text = new StringBuilder();
            byte current;
            do
            {
                current = encoded[offset++];
                // Zero characters are dropped, which is how a lone 0x80 decodes to an empty
                // string.
                if ((current & 0x7f) != 0)
                    text.Append((char)(current & 0x7f));
            } while ((current & 0x80) == 0);
            item.Current = text.ToString();
            return offset;
        }
        
    }
}
