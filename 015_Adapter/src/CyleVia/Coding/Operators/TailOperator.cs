using CyleVia.Model;
using System.IO;
 
 
namespace CyleVia.Coding.Operators
{
    public class TailOperator : BaseOperator
    {
        public override int Encode(FixMessage msg, int offset, MemoryStream encoded)
        {
            Calculate(this._fieldTemplateItem.FieldValue.TheString);
            return 0;
        }

        public override int Decode(byte[] encoded, int offset, PresenseMap pmap, FixMessage msg)
        {
            return 0;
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
 
         

        private void CalculateCombineValue()
        {
         
        }
    }
}
