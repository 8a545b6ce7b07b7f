using CyleVia.Coding.Coders;
using CyleVia.Model;
using System.Globalization;
using System.IO;
using System.Xml;

namespace CyleVia.Coding.Operators
{
    /// <summary>
    /// Increment operator. A set presence bit brings a new value; without it the previous value
    /// plus one is used (the initial value when there is no previous one).
    /// </summary>
    public class IncrementOperator : BaseOperator, IOperator
    {
        public IncrementOperator(XmlElement xtag) : base(xtag)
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
                IncrementPrevFieldValue();
            PreviousValue = Item.Current;
            AddField(msg);
            return offset;
        }

        public override bool IsPMapBitExist()
        {
            return true;
        }

        /// <summary>
        /// Previous value plus one, in the field's type.
        /// </summary>
        private void IncrementPrevFieldValue()
        {
            _isUndefinedPrevValue = PreviousValue == null;
            Item.Current = _isUndefinedPrevValue
                ? InitialValue
                : Item.GetValueRelated(System.Convert.ToString(Item.Increment(PreviousValue), CultureInfo.InvariantCulture));
        }

        private bool _isUndefinedPrevValue;
    }
}
