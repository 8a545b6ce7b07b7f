using CyleVia.Model;
using System.IO;

namespace CyleVia.Coding.Operators
{
    /// <summary>
    /// Constant operator. Encode and Decode both return 0 and touch neither the stream nor the
    /// message.
    /// </summary>
    public class ConstantOperator : BaseOperator, IOperator
    {
        public override int Encode(FixMessage msg,
            int offset, System.IO.MemoryStream encoded)
        {
            return default(int);
        }

        public override int Decode(byte[] encoded,
            int offset, PresenseMap pmap, FixMessage msg)
        {
            return default(int);
        }
        public override void Reset()
        {
        }
        /// <summary>
        /// Claims a presence bit and nullability, both true, which is the same result the base
        /// gives.
        /// </summary>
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
