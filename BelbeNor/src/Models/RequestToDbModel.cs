/*
 * Bundles query criteria: symbols, a start-to-end time span, client code and account.
 */
using System;
using System.Collections.Generic;

namespace BelbeNor.Models
{
    public class RequestToDbModel
    {
        public List<string> Symbols { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string ClientCode { get; set; }
        public string Account { get; set; }

        /// <summary>
        /// Symbols stays null until assigned.
        /// </summary>
        public RequestToDbModel()
        {
        }
    }
}
