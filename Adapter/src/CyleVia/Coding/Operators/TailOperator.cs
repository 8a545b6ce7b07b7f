/*
 * Hands Encode and Decode straight to BaseOperator and reports that its field takes a presence map
 * bit and may be null.
 */
using CyleVia.Model;
using System.IO;
 
 
namespace CyleVia.Coding.Operators
{
    public class TailOperator : BaseOperator
    {
        public override int Encode(FixMessage msg, int offset, MemoryStream encoded)
        {
            return base.Encode(msg, offset, encoded);
        }

        public override int Decode(byte[] encoded, int offset, PresenseMap pmap, FixMessage msg)
        {
            return base.Decode(encoded, offset, pmap, msg);
        }


        public override void Reset()
        {
             
        }

        /// <summary>
        /// Both queries return true unconditionally, whatever field the operator is attached to.
        /// </summary>
        public override bool IsPMapBitExist()
        {
            return true;
        }

        public override bool IsFieldNullable()
        {
            return true;
        }
 
         

        private void CalculateCombineValue()
        {
         
        }
    }
}
