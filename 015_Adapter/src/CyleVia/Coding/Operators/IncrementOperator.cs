using CyleVia.Coding.Coders;
using CyleVia.Model;
using System.IO;

namespace CyleVia.Coding.Operators
{
    /// <summary>
    /// Increment operator. Encode and Decode return 0 and write nothing to the stream or the
    /// message.
    /// </summary>
    public class IncrementOperator : BaseOperator, IOperator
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
        /// Private with an empty body, so calling it leaves any previous value unchanged.
        /// </summary>
        private void IncrementPrevFieldValue()
        {
        }

        /// <summary>
        /// Never assigned here, so it stays false, the default.
        /// </summary>
        private bool _isUndefinedPrevValue;
    }
}
