using System;
using System.IO;
using CyleVia.Model;

namespace CyleVia.Coding.Coders
{
    public class DecimalCoder : ICoder
    {
        private Int64Coder _i64coder = new Int64Coder();
        
        public int Encode(FastTemplateItem item, Stream ost)
        {
            return 0;
        }

        public int Decode(byte[] encoded, int offset, FastTemplateItem item)
        {
            Int64 exponent;
            Int64 mantissa;
            double retVal;

            // decode exponent
            exponent = _i64coder.Decode(encoded, offset,
                new FastTemplateItem(FieldOperator.NoOp));

            // decode mantissa
            mantissa = _i64coder.Decode(encoded, offset,
                new FastTemplateItem(FieldOperator.NoOp));

            retVal = mantissa*Math.Pow(10, exponent);
            item.FieldValue.TheDecimal = new Decimal(retVal);
            return 0;
        }
    }
}
