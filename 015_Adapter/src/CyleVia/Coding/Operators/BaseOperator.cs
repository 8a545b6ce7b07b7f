using CyleVia.Model;
using System.IO;

namespace CyleVia.Coding.Operators
{
    /// <summary>
    /// Base for the field operators. Every member here returns a fixed value or does nothing, so a
    /// subclass that does not override a member inherits that result.
    /// </summary>
    public class BaseOperator : IOperator
    {
        /// <summary>
        /// Returns 0 whatever the message, offset or stream, and writes nothing to the stream.
        /// </summary>
        public virtual int Encode(Model.FixMessage msg,
            int offset, System.IO.MemoryStream encoded)
        {
            return default(int);
        }

        /// <summary>
        /// Returns 0 and leaves the message unchanged, whatever the bytes, offset or presence map.
        /// </summary>
        public virtual int Decode(byte[] encoded,
            int offset, PresenseMap pmap, FixMessage msg)
        {
            return default(int);
        }
        public virtual void Reset()
        {
        }


        /// <summary>
        /// Always true, and it is not virtual, so no operator can report a field as optional
        /// through this property.
        /// </summary>
        public bool IsMandatory
        {
            get
            {
                return true;
            }
        }
        public object InitialValue
        {
            get
            {
                return default(object);
            }
        }
        private object _previousValue;
        public int Tag
        {
            get
            {
                return default(int);
            }
        }
        public object FieldValue
        {
            get
            {
                return default(object);
            }
        }
        /// <summary>
        /// The setter discards its value and the getter always returns null, so a value assigned
        /// here cannot be read back.
        /// </summary>
        public object PreviousValue
        {
            get
            {
                return default(object);
            }
            set
            {
            }
        }
        private FastTemplateItem _item;

        /// <summary>
        /// The setter discards its value, so this always reads as null.
        /// </summary>
        public FastTemplateItem Item
        {
            get
            {
                return default(FastTemplateItem);
            }
            set
            {
            }
        }

        public virtual bool IsPMapBitExist()
        {
            return true;
        }

        /// <summary>
        /// Always true, whatever the presence map holds, unless overridden.
        /// </summary>
        public virtual bool IsPresent(PresenseMap pmap)
        {
            return true;
        }

        public virtual bool IsFieldNullable()
        {
            return true;
        }
        private Coders.ICoder _coder;
        /// <summary>
        /// Like Item, the assigned coder is not kept and this reads as null.
        /// </summary>
        public Coders.ICoder Coder
        {
            get
            {
                return default(Coders.ICoder);
            }
            set
            {
            }
        }
        /// <summary>
        /// Returns null for every caller.
        /// </summary>
        protected object GetFieldBaseValue()
        {
            return default(object);
        }
    }
}
