using System.IO;

namespace CyleVia.Coding.Coders
{
    public class UInt64Coder : ICoder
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
