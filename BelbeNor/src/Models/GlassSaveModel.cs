/*
 * Holds one timestamped snapshot of bids and asks, each kept as a string.
 */
using System;

namespace BelbeNor.Models
{
    public class GlassSaveModel
    {
        public DateTime DateTime { get; set; }
        public string Bids;
        public string Asks;
    }
}
