using CyleVia.Model;
using System.IO;
using System.Xml;

namespace CyleVia.Coding.Operators
{
    /// <summary>
    /// Constant operator. The value is the template's and is never in the stream; an optional
    /// constant has a presence bit that says whether the field is in the message.
    /// </summary>
    public class ConstantOperator : BaseOperator, IOperator
    {
        public ConstantOperator(XmlElement xtag) : base(xtag)
        {
        }

        public override int Encode(FixMessage msg,
            int offset, System.IO.MemoryStream encoded)
        {
            return offset;
        }

        public override int Decode(byte[] encoded,
            int offset, PresenseMap pmap, FixMessage msg)
        {
            if (!IsPresent(pmap))
                return offset;
            Item.Current = InitialValue;
            AddField(msg);
            return offset;
        }

        /// <summary>
        /// Only an optional constant takes a presence bit.
        /// </summary>
        public override bool IsPMapBitExist()
        {
            return !IsMandatory;
        }
    }
}
