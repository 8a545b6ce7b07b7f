using CyleVia.Model;
using System.IO;

namespace CyleVia.Coding.Operators
{
    /// <summary>
    /// No operator. Encode and Decode return 0, and it still reports a presence bit and
    /// nullability, both true.
    /// </summary>
    public class NoOperator : BaseOperator, IOperator
    {
        public override int Encode(FixMessage msg, int offset, System.IO.MemoryStream encoded)
        {
            return default(int);
        }

        public override int Decode(byte[] encoded, int offset, PresenseMap pmap, FixMessage msg)
        {
            return default(int);
        }
        public override void Reset()
        { 

        }
        public override bool IsPMapBitExist()
        {
            return true;
        }
        public override bool IsFieldNullable()
        {
            return true;
        }
    }
}
