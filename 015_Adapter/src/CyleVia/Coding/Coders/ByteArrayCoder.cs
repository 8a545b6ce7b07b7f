using System.IO;
using CyleVia.Model;

namespace CyleVia.Coding.Coders
{
    public class ByteArrayCoder : ICoder
    {
        private UInt64Coder _ui64coder = new UInt64Coder();

        public int Encode(FastTemplateItem item, Stream ost)
        {
            int length = item.FieldValue.TheBinary.Length;

            // lenght is prepended
            if (item.TemplateItem.FixType == FixType.VariableLengthByteVector)
            {
                // lenght of the length
                if (item.TemplateItem.IsOptional)
                    _ui64coder.Encode(new FastTemplateItem(FieldOperator.NoOp,
                        length + 1), ost);
                else
                    _ui64coder.Encode(new FastTemplateItem(FieldOperator.NoOp, length), ost);
            }
            ost.Write(item.FieldValue.TheBinary, 0, length);
            return 0;
        }

        public int Decode(byte[] encoded, int offset, FastTemplateItem item)
        {
            int length = 0;

            // lenght is prepended
            
            length = (int) _ui64coder.Decode(encoded, offset,
                    new FastTemplateItem(FieldOperator.NoOp));

            if (length < 0 || offset < 0 || offset > encoded.Length ||
                length > encoded.Length - offset)
                throw new InvalidDataException("Byte vector length exceeds the encoded message.");

            item.FieldValue.TheBinary = new byte[length];
            System.Buffer.BlockCopy(encoded, offset, item.FieldValue.TheBinary, 0, length);
            return length;
        }
    }
}
