using CyleVia.Coding.Coders;
using CyleVia.Model;
using System.IO;
using System.Xml;

namespace CyleVia.Coding.Operators
{
    /// <summary>
    /// Copy operator. A set presence bit brings a new value; without it the previous value (or
    /// the initial one) is repeated.
    /// </summary>
    public class CopyOperator : BaseOperator, IOperator
    {
        public CopyOperator(XmlElement xtag) : base(xtag)
        {
        }

        public override int Encode(FixMessage msg,
            int offset, System.IO.MemoryStream encoded)
        {
            offset = base.Encode(msg, offset, encoded);
            PreviousValue = Item.Current;
            return offset;
        }

        public override int Decode(byte[] encoded,
            int offset, PresenseMap pmap, FixMessage msg)
        {
            if (IsPresent(pmap))
                offset = DecodeValue(encoded, offset);
            else
                Item.Current = PreviousValue ?? InitialValue;
            PreviousValue = Item.Current;
            AddField(msg);
            return offset;
        }

        public override bool IsPMapBitExist()
        {
            return true;
        }
    }
}
