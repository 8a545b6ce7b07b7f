/*
 * Holds one optional update time; Updated is null until a time is set.
 */
using System;
using System.Xml.Serialization;

namespace CyleVia.Model.Stock
{
    public class Heartbeat
    {
        private DateTime? _updated;

        public DateTime? Updated { get => _updated; set => _updated = value; }
    }
}
