/*
 * Holds data for a CGate stream. FieldMessage pairs a field's name and position in the stream
 * scheme with its value and type, and ToMessage turns a list of them into a StreamDataMessage.
 * TableCGateStreamModel keeps per-table settings and writes them out through ISerializable.
 */
namespace Adapter.Plaza2.Model.CGate
{
    using System.Runtime.Serialization;
    using BelbeNor;

    public class FieldMessage
    {
        private string _nameField;

        private ulong _offset;

        private ulong _size;

        public FieldMessage()
        {
        }

        /// <summary>
        /// Sets only the name; Index, Value and the type properties keep their defaults (0 and
        /// null) until a caller assigns them.
        /// </summary>
        public FieldMessage(string name)
        {
            NameField = name;
        }

        public string NameField { get; set; }

        public ulong Offset { get; set; }

        public ulong Size { get; set; }

        /// <summary> Номер поля в сообщении (по схеме потока) </summary>
        public int Index { get; set; }

        /// <summary> Значение поля записи </summary>
        public object Value { get; set; }

        /// <summary> Тип, псевдоним и класс значения поля по схеме </summary>
        public string Type { get; set; }

        public string Alias { get; set; }

        public System.Type ClassType { get; set; }

        // Имя и номер поля под именами, которыми их читают модели таблиц
        public string Name { get { return NameField; } set { NameField = value; } }
        /// <summary>
        /// Every alias below reads NameField or Index, so setting either one changes all matching
        /// aliases at once; only Name can also be assigned.
        /// </summary>
        public string _name => NameField;
        public string TagName => NameField;
        public string fieldName => NameField;
        public int Id => Index;
        public int TagIndex => Index;
        public int Field => Index;
        public int Num => Index;
        public int FieldIndex => Index;
        public FieldMessage IndexField => this;

        /// <summary>
        /// Lets a FieldMessage be used where a string is expected, giving its NameField.
        /// </summary>
        public static implicit operator string(FieldMessage field) => field.NameField;

        /// <summary>
        /// Сообщение потока из полей со значениями (номер поля - его место в списке)
        /// </summary>
        public static ru.micexrts.cgate.message.StreamDataMessage ToMessage(System.Collections.Generic.List<FieldMessage> fields)
        {
            // Fields are set by NameField in list order, not by Index; an empty list returns the
            // new message with nothing set.
            var mes = new ru.micexrts.cgate.message.StreamDataMessage(0, null);
            foreach (var field in fields)
                mes.Set(field.NameField, field.Value);
            return mes;
        }
    }

    public class TableCGateStreamModel : ViewModelBase, ISerializable
    {
        private bool _isUse;

        private string _nameTablePlaza;

        private string _nameTableTrader;

        private string _mode;

        private long _rev;

        public bool IsUse { get; set; }

        public string NameTablePlaza { get; set; }

        public string NameTableTrader { get; set; }

        public string Mode { get; set; }

        public long Rev { get; set; }

        /// <summary>
        /// Writes the five settings under keys equal to their property names, so any reader must
        /// use these same keys.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("IsUse", IsUse);
            info.AddValue("NameTablePlaza", NameTablePlaza);
            info.AddValue("NameTableTrader", NameTableTrader);
            info.AddValue("Mode", Mode);
            info.AddValue("Rev", Rev);
        }
    }
}
