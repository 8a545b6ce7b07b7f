using CyleVia.Coding.Coders;
using CyleVia.Model;
using System.IO;
using System.Xml;

namespace CyleVia.Coding.Operators
{
    /// <summary>
    /// Default operator. A set presence bit brings the value; without it the field takes the
    /// initial value of the template.
    /// </summary>
    public class DefaultOperator : BaseOperator, IOperator
    {
        public DefaultOperator(XmlElement xtag) : base(xtag)
        {
        }

        public override int Decode(byte[] encoded,
            int offset, PresenseMap pmap, FixMessage msg)
        {
            if (IsPresent(pmap))
                offset = DecodeValue(encoded, offset);
            else
                Item.Current = InitialValue;
            AddField(msg);
            return offset;
        }

        public override bool IsPMapBitExist()
        {
            return true;
        }
    }
}
