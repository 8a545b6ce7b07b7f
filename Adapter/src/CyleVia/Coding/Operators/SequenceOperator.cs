/*
 * Sequence operator with a list of field operators; it overrides the base encode, decode and
 * reset, always claims a presence-map bit, and always reports the field as nullable.
 */
using CyleVia.Coding.Coders;
using CyleVia.Model;
using System.Collections.Generic;
using System.IO;

namespace CyleVia.Coding.Operators
{
    public class SequenceOperator : BaseOperator, IOperator
    {
        private List<IOperator> _fields;
        public List<IOperator> Fields
        {
            get
            {
                return default(List<IOperator>);
            }
            set
            {
            }
        }

        public override int Encode(FixMessage msg,
            int offset, System.IO.MemoryStream encoded)
        {
            return default(int);
        }

        public override int Decode(byte[] encoded,
            int offset, PresenseMap pmap, FixMessage msg)
        {
            return default(int);
        }

        public override void Reset()
        {
        }
        /// <summary>
        /// Always true, so the inherited IsPresent reads the next presence-map bit for this field.
        /// </summary>
        public override bool IsPMapBitExist()
        {
            return true;
        }
        /// <summary>
        /// Nullable whatever the template's presence says, unlike the base, which follows
        /// Item.Optional.
        /// </summary>
        public override bool IsFieldNullable()
        {
            return true;
        }
    }
}
