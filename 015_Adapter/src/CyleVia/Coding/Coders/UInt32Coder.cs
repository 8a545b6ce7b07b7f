using System.IO;
using CyleVia.Model;

namespace CyleVia.Coding.Coders
{
    public class UInt32Coder : ICoder
    {
        public int Encode(FastTemplateItem item, Stream ost)
        {
            return 0;
        }

        public int Decode(byte[] encoded, int offset, FastTemplateItem item)
        {
            return 0;
        }
    }
}
