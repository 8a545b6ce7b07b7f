/*
 * Serializable group of items, with its own ID, Name and item list in the "ets:datascrapper:1.0"
 * namespace. A section is the level above an item: the downloader finds an item's section to name
 * a folder and to build the download URL from the section's ID.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;

namespace Adapter.Telradex.Model.Stock
{
    [Serializable]
    public class EmitentsSection
    {
        private int _id;
        private String _name;
        private ObservableCollection<EmitentsItem> _items;

        [XmlElement("ID", Namespace = "ets:datascrapper:1.0")]
        public int ID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _id;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _id = value;
        }

        [XmlElement("Name", Namespace = "ets:datascrapper:1.0")]
        public String Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _name;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _name = value;
        }

        /// <summary>
        /// XmlElement on a collection makes XmlSerializer write each entry as a repeated Item
        /// element directly under the section, with no wrapper element. The list stays null until
        /// it is set or deserialized.
        /// </summary>
        [XmlElement("Item", Namespace = "ets:datascrapper:1.0")]
        public ObservableCollection<EmitentsItem> Items
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _items;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _items = value;
        }
    }
}
