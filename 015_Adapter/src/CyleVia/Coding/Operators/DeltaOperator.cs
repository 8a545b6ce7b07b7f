using CyleVia.Coding.Coders;
using CyleVia.Model;
using System.IO;

namespace CyleVia.Coding.Operators
{
    /// <summary>
    /// Delta operator. Encode and Decode return 0 and write nothing to the stream or the message.
    /// </summary>
    public class DeltaOperator : BaseOperator, IOperator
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
        public override bool IsPMapBitExist()
        {
            return true;
        }
        public override bool IsFieldNullable()
        {
            return true;
        }

        /// <summary>
        /// Private with an empty body, so calling it changes nothing.
        /// </summary>
        private void CalculateDeltaFieldValue()
        {
        }
    }
}
