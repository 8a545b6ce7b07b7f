using CyleVia.Coding.Coders;
using CyleVia.Model;
using System.Globalization;
using System.IO;
using System.Xml;

namespace CyleVia.Coding.Operators
{
    /// <summary>
    /// Delta operator. The stream carries the signed difference from the previous value (from the
    /// initial value or zero at first); there is no presence bit.
    /// </summary>
    public class DeltaOperator : BaseOperator, IOperator
    {
        private readonly Int64Coder _deltaCoder = new Int64Coder();
        private readonly FastTemplateItem _delta = new FastTemplateItem { Type = typeof(long) };

        public DeltaOperator(XmlElement xtag) : base(xtag)
        {
        }

        public override int Encode(FixMessage msg,
            int offset, System.IO.MemoryStream encoded)
        {
            var value = msg.GetValue(Tag);
            if (value == null)
                return offset;
            Item.Current = Item.GetValueRelated(value);
            _delta.Current = (long)(decimal)Item.CalculateDelta(Item.Current, PreviousValue ?? InitialValue ?? GetFieldBaseValue());
            _deltaCoder.Encode(_delta, encoded);
            PreviousValue = Item.Current;
            return (int)encoded.Position;
        }

        public override int Decode(byte[] encoded,
            int offset, PresenseMap pmap, FixMessage msg)
        {
            offset = _deltaCoder.Decode(encoded, offset, _delta);
            CalculateDeltaFieldValue();
            PreviousValue = Item.Current;
            AddField(msg);
            return offset;
        }

        /// <summary>
        /// Base value (previous, initial or zero) plus the delta just read.
        /// </summary>
        private void CalculateDeltaFieldValue()
        {
            var baseValue = PreviousValue ?? InitialValue ?? GetFieldBaseValue();
            var value = System.Convert.ToDecimal(Item.GetValueRelated(System.Convert.ToString(baseValue, CultureInfo.InvariantCulture))) + (long)_delta.Current;
            Item.Current = Item.GetValueRelated(value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
