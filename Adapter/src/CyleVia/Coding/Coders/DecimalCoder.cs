/*
 * Decimals travel as two signed integers, exponent then mantissa, both written through one
 * Int64Coder. Decode reads them back in that same order and rebuilds the value as mantissa times
 * ten to the exponent.
 */
using System;
using System.IO;
using CyleVia.Model;

namespace CyleVia.Coding.Coders
{
    /// <summary>
    /// Decimal as a signed exponent followed by a signed mantissa.
    /// </summary>
    public class DecimalCoder : ICoder
    {
        private Int64Coder _i64coder = new Int64Coder();
        
        public int Encode(FastTemplateItem item, Stream ost)
        {
            decimal value = Convert.ToDecimal(item.Current);
            // The scale sits in bits 16 to 23 of the flags word. For 12.345 it is 3, so an
            // exponent of -3 and a mantissa of 12345 are written.
            int scale = (decimal.GetBits(value)[3] >> 16) & 0xff;

            _i64coder.Encode(new FastTemplateItem { Current = (long)-scale }, ost);
            _i64coder.Encode(new FastTemplateItem { Current = (long)(value * (decimal)Math.Pow(10, scale)) }, ost);
            return 0;
        }

        public int Decode(byte[] encoded, int offset, FastTemplateItem item)
        {
            Int64 exponent;
            Int64 mantissa;
            double retVal;
            var part = new FastTemplateItem();

            // decode exponent
            offset = _i64coder.Decode(encoded, offset, part);
            exponent = (Int64)part.Current;

            // decode mantissa
            offset = _i64coder.Decode(encoded, offset, part);
            mantissa = (Int64)part.Current;

            // The product is computed as a double and only then converted to decimal.
            retVal = mantissa*Math.Pow(10, exponent);
            item.Current = new Decimal(retVal);
            return offset;
        }
    }
}
