// Stand-in for the scheme descriptions of the CGate .NET API (ru.micexrts.cgate): the tables
// (messages) of a replication stream and their fields, as a listener reports them on open.
using System.Collections.Generic;

namespace ru.micexrts.cgate
{
    public class SchemeDesc
    {
        public List<MessageDesc> messages { get; } = new List<MessageDesc>();
    }

    public class MessageDesc
    {
        public MessageDesc(string name, params string[] fieldNames)
        {
            this.name = name;
            foreach (var fieldName in fieldNames)
                fields.Add(new FieldDesc(fieldName));
        }

        public string name { get; }

        public List<FieldDesc> fields { get; } = new List<FieldDesc>();
    }

    public class FieldDesc
    {
        public FieldDesc(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    /// <summary>Значения, означающие пустое поле</summary>
    public static class Message
    {
        public const decimal csNullDecimal = decimal.MinValue;
    }
}
