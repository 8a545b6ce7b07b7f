using CyleVia.Coding.Coders;
using CyleVia.Model;
using System;
using System.IO;
using System.Xml;

namespace CyleVia.Coding.Operators
{
    /// <summary>
    /// Base for the field operators: the field of the template (Item) and the coder of its type.
    /// Without an operator the value is always in the stream, so Encode writes it and Decode
    /// reads it; the operators override this with their presence-map rules.
    /// </summary>
    public class BaseOperator : IOperator
    {
        public BaseOperator()
        {
        }

        /// <summary>
        /// Field from the template element: name, id (the FIX tag), type, presence and the
        /// initial value.
        /// </summary>
        public BaseOperator(XmlElement xtag)
        {
            _item = new FastTemplateItem
            {
                Name = xtag.GetAttribute("name"),
                Id = Convert.ToInt32(xtag.GetAttribute("id")),
                Type = ParseType(xtag.GetAttribute("type")),
                Optional = xtag.GetAttribute("presence") == "optional"
            };
            if (xtag.HasAttribute("value"))
                _item.Initial = _item.GetValueRelated(xtag.GetAttribute("value"));
            _coder = CreateCoder(_item.Type);
        }

        private static Type ParseType(string type)
        {
            switch (type)
            {
                case "int32": return typeof(int);
                case "uint32": return typeof(uint);
                case "int64": return typeof(long);
                case "uint64": return typeof(ulong);
                case "decimal": return typeof(decimal);
                case "byteVector": return typeof(byte[]);
                default: return typeof(string);
            }
        }

        private static ICoder CreateCoder(Type type)
        {
            if (type == typeof(int)) return new Int32Coder();
            if (type == typeof(uint)) return new UInt32Coder();
            if (type == typeof(long)) return new Int64Coder();
            if (type == typeof(ulong)) return new UInt64Coder();
            if (type == typeof(decimal)) return new DecimalCoder();
            if (type == typeof(byte[])) return new ByteArrayCoder();
            return new StringCoder();
        }

        /// <summary>
        /// Writes the field's value from the message; a message without the field writes nothing.
        /// </summary>
        public virtual int Encode(Model.FixMessage msg,
            int offset, System.IO.MemoryStream encoded)
        {
            var value = msg.GetValue(Tag);
            if (value == null)
                return offset;
            _item.Current = _item.GetValueRelated(value);
            _coder.Encode(_item, encoded);
            return (int)encoded.Position;
        }

        /// <summary>
        /// Reads the value at offset into the message and returns the offset after it.
        /// </summary>
        public virtual int Decode(byte[] encoded,
            int offset, PresenseMap pmap, FixMessage msg)
        {
            offset = DecodeValue(encoded, offset);
            AddField(msg);
            return offset;
        }

        public virtual void Reset()
        {
            _previousValue = null;
        }

        /// <summary>
        /// A mandatory field is always in the message.
        /// </summary>
        public bool IsMandatory
        {
            get
            {
                return !_item.Optional;
            }
        }
        public object InitialValue
        {
            get
            {
                return _item.Initial;
            }
        }
        private object _previousValue;
        public int Tag
        {
            get
            {
                return _item.Id;
            }
        }
        public object FieldValue
        {
            get
            {
                return _item.Current;
            }
        }
        /// <summary>
        /// The value of the field in the previous message, which copy, increment and delta work
        /// from.
        /// </summary>
        public object PreviousValue
        {
            get
            {
                return _previousValue;
            }
            set
            {
                _previousValue = value;
            }
        }
        private FastTemplateItem _item;

        public FastTemplateItem Item
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
            }
        }

        public virtual bool IsPMapBitExist()
        {
            return false;
        }

        /// <summary>
        /// Reads the next presence bit for an operator that has one; a field without a bit is
        /// always present.
        /// </summary>
        public virtual bool IsPresent(PresenseMap pmap)
        {
            return !IsPMapBitExist() || pmap.IsNextBitSet();
        }

        public virtual bool IsFieldNullable()
        {
            return _item.Optional;
        }
        private Coders.ICoder _coder;
        public Coders.ICoder Coder
        {
            get
            {
                return _coder;
            }
            set
            {
                _coder = value;
            }
        }
        /// <summary>
        /// Zero in the field's type, the start value when there is no previous one.
        /// </summary>
        protected object GetFieldBaseValue()
        {
            return _item.GetBaseValue();
        }

        /// <summary> Reads the value into Item.Current and returns the offset after it </summary>
        protected int DecodeValue(byte[] encoded, int offset)
        {
            return _coder.Decode(encoded, offset, _item);
        }

        /// <summary> Adds the current value to the message (a field without a value is skipped) </summary>
        protected void AddField(FixMessage msg)
        {
            if (_item.Current != null)
                msg.AddTuple(Tag, _item.Current);
        }
    }
}
