using CyleVia.Coding.Coders;
using CyleVia.Model;
using System.IO;

namespace CyleVia.Coding.Operators
{
    /// <summary>
    /// Default operator. Encode and Decode return 0 and change neither the stream nor the message.
    /// </summary>
    public class DefaultOperator : BaseOperator, IOperator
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

        /// <summary>
        /// Holds no state of its own, so Reset has nothing to clear.
        /// </summary>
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
