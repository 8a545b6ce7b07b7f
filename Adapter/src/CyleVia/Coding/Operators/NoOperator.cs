using CyleVia.Model;
using System.IO;
using System.Xml;

namespace CyleVia.Coding.Operators
{
    /// <summary>
    /// No operator: the value is always in the stream and takes no presence bit.
    /// </summary>
    public class NoOperator : BaseOperator, IOperator
    {
        public NoOperator(XmlElement xtag) : base(xtag)
        {
        }
    }
}
