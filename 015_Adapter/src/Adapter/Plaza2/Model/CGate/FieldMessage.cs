namespace Adapter.Plaza2.Model.CGate
{
    using System.Runtime.Serialization;
    using BelbeNor;

    /// <summary>
    /// Describes where one named field sits inside a message. Offset and Size are unsigned, so
    /// negative values cannot be stored.
    /// </summary>
    public class FieldMessage
    {
        private string _nameField;

        private ulong _offset;

        private ulong _size;

        public string NameField { get; set; }

        public ulong Offset { get; set; }

        public ulong Size { get; set; }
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
        /// Writes each property under a fixed key. Renaming a property does not change its key, and
        /// anything reading these values back must use the same strings. Null strings are written
        /// as null.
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
