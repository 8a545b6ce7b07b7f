/*
 * Plain serializable record for one downloadable item, carrying its integer ID and display name.
 * XmlSerializer reads and writes both properties as child elements in the
 * "zenravo:datascrapper:1.0" namespace.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;


namespace Adapter.Telradex.Model.Stock
{
    [Serializable]
    public class EmitentsItem
    {
        private int _id;
        private String _name;

        /// <summary>
        /// An item nested in a section still expects its own ID and Name in this namespace, not the
        /// section's "ets" namespace.
        /// </summary>
        [XmlElement("ID", Namespace = "zenravo:datascrapper:1.0")]
        public int ID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _id;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _id = value;
        }

        [XmlElement("Name", Namespace = "zenravo:datascrapper:1.0")]
        public String Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _name;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _name = value;
        }
    }
}
