// Stand-in for the message classes of the CGate .NET API (ru.micexrts.cgate.message): the
// messages a listener hands to its handler. A StreamDataMessage is one row of a replication
// stream table; it carries the field values that a caller puts in (by name, in order) and gives
// them back by name or by index through the getters the program calls.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ru.micexrts.cgate.message
{
    public enum MessageType
    {
        Open,
        Close,
        StreamData,
        TnBegin,
        TnCommit,
        P2ReplOnline,
        P2ReplLifeNum,
        P2ReplClearDeleted,
        P2ReplReplState,
        Data
    }

    public class Message
    {
        public Message(MessageType type)
        {
            Type = type;
        }

        public MessageType Type { get; }
    }

    public class StreamDataMessage : Message
    {
        private readonly List<string> _names = new List<string>();

        public StreamDataMessage(int msgIndex, string msgName) : base(MessageType.StreamData)
        {
            MsgIndex = msgIndex;
            MsgName = msgName;
            table = new Dictionary<string, object>();
            Fields = new FieldList(this);
        }

        /// <summary>Номер таблицы в схеме потока</summary>
        public int MsgIndex { get; }

        /// <summary>Имя таблицы в схеме потока</summary>
        public string MsgName { get; }

        /// <summary>Значения полей по имени</summary>
        public Dictionary<string, object> table { get; }

        public FieldList Fields { get; }

        public int FieldCount => _names.Count;

        /// <summary>Положить значение поля (поля идут в порядке добавления)</summary>
        public StreamDataMessage Set(string name, object value)
        {
            if (!table.ContainsKey(name))
                _names.Add(name);
            table[name] = value;
            return this;
        }

        public string GetFieldName(int index) => _names[index];

        public object this[string name] => table.TryGetValue(name, out var value) ? value : null;

        public object this[int index] => this[_names[index]];

        public bool IsFieldSet(int index) => index >= 0 && index < _names.Count && this[index] != null;

        public object GetValue(int index) => this[index];

        public object GetField(int index) => this[index];

        public T Get<T>(string name) => (T)Convert.ChangeType(this[name], typeof(T));

        public T getField<T>(int index) where T : new()
        {
            var field = new T();
            ((persist.FieldType)(object)field).Set(this[index]);
            return field;
        }

        public MessageField Field(int index) => new MessageField(this[index]);

        public FieldReader Reader() => new FieldReader(this);

        public int GetInt(string name) => Convert.ToInt32(this[name]);
        public int GetInt(int index) => Convert.ToInt32(this[index]);
        public int GetInt32(int index) => GetInt(index);
        public int getInt(string name) => GetInt(name);

        public long GetLong(string name) => Convert.ToInt64(this[name]);
        public long GetLong(int index) => Convert.ToInt64(this[index]);
        public long GetInt64(int index) => GetLong(index);
        public long GetI64(string name) => GetLong(name);
        public long getLong(string name) => GetLong(name);

        public string GetString(string name) => Convert.ToString(this[name]);
        public string GetString(int index) => Convert.ToString(this[index]);
        public string getString(string name) => GetString(name);

        public double GetDouble(string name) => Convert.ToDouble(this[name]);
        public double GetDouble(int index) => Convert.ToDouble(this[index]);

        public double GetDecimal(string name) => Convert.ToDouble(this[name]);
        public double GetDecimal(int index) => Convert.ToDouble(this[index]);
        public double getDecimal(string name) => GetDecimal(name);

        public DateTime GetTime(string name) => Convert.ToDateTime(this[name]);
        public DateTime GetTime(int index) => Convert.ToDateTime(this[index]);
        public DateTime GetDateTime(int index) => GetTime(index);
        public DateTime getTime(string name) => GetTime(name);

        /// <summary>Поля сообщения по номеру</summary>
        public class FieldList
        {
            private readonly StreamDataMessage _message;

            internal FieldList(StreamDataMessage message)
            {
                _message = message;
            }

            public FieldValue Get(int index) => new FieldValue(_message[index]);
        }
    }

    /// <summary>Значение одного поля; свойство value читается по имени, псевдониму и типу поля</summary>
    public class FieldValue
    {
        private readonly object _value;

        public FieldValue(object value)
        {
            _value = value;
        }

        [IndexerName("value")]
        public object this[string name, string alias, string type] => _value;
    }

    /// <summary>Значение поля, приводимое к числу и дате</summary>
    public class MessageField
    {
        private readonly object _value;

        public MessageField(object value)
        {
            _value = value;
        }

        public dynamic Value => _value;

        public static implicit operator double(MessageField field) => Convert.ToDouble(field._value);

        public static implicit operator DateTime(MessageField field) => Convert.ToDateTime(field._value);
    }

    /// <summary>Чтение полей сообщения по имени</summary>
    public class FieldReader : IDisposable
    {
        private readonly StreamDataMessage _message;

        public FieldReader(StreamDataMessage message)
        {
            _message = message;
        }

        public dynamic Get(string name) => _message[name];

        public void Dispose()
        {
        }
    }
}

namespace persist
{
    /// <summary>Значения полей, которые отдает StreamDataMessage.getField</summary>
    public abstract class FieldType
    {
        internal abstract void Set(object value);
    }

    public abstract class FieldType<T> : FieldType
    {
        public T Value { get; private set; }

        internal override void Set(object value)
        {
            Value = (T)Convert.ChangeType(value, typeof(T));
        }
    }

    public class BigIntType : FieldType<long> { }

    public class IntegerType : FieldType<int> { }

    public class SignedIntegerType : FieldType<int> { }

    public class StringType : FieldType<string> { }

    public class PriceType : FieldType<double> { }

    public class SecondsType : FieldType<DateTime>
    {
        public DateTime getAsDate() => Value;
    }

    public class UTCTimeOnlyType : FieldType<DateTime>
    {
        public DateTime getAsDate() => Value;
    }
}
