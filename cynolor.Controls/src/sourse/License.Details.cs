/*
 * Holds one license record: product names, an expiry date, update-window dates, status flags and
 * two free-form strings. Each value sits in a private field behind a plain pass-through property,
 * and the constructor fills them all at once.
 */
using System;
using Newtonsoft.Json;

namespace cynolor.Controls.sourse
{
    public partial class License
    {
        private DateTime endDate;
        private string product;
        private string version;
        private bool activated;
        private bool demo;
        private DateTime lastUpdate;
        private DateTime endUpdatingDate;
        /// <summary>
        /// The moment that RequestParameter.GetTimeStamp turns into Unix seconds, both for the
        /// "time" request field and inside the built license key.
        /// </summary>
        private DateTime time;
        private bool purchased;
        /// <summary>
        /// Sent as "licensenumber" in licensing and update-check requests.
        /// </summary>
        private string other;
        /// <summary>
        /// Sent as "product" in those requests, alongside Product, which is sent as "productname".
        /// </summary>
        private string productOther;
        /// <summary>
        /// Uses the current culture's short date pattern, so the same EndDate reads differently on
        /// machines with other regional settings.
        /// </summary>
        public String EndDateString { get => this.EndDate.ToShortDateString(); }


        /// <summary>
        /// Stores every argument unchanged; only a null tariff is rejected (by Tariff), strings may
        /// be null and dates may be default values.
        /// </summary>
        public License(string product, DateTime endDate, bool activated, Tariff tariff, string version, bool demo, bool purchased, DateTime lastUpdate, DateTime endUpdatingDate, DateTime time, string other, string productOther)
        {
            this.Product = product;
            this.EndDate = endDate;
            this.Activated = activated;
            this.Tariff = tariff;
            this.Version = version;
            this.Demo = demo;
            this.Purchased = purchased;
            this.LastUpdate = lastUpdate;
            this.EndUpdatingDate = endUpdatingDate;
            this.Time = time;
            this.Other = other;
            this.ProductOther = productOther;
        }

        public string Product { get => product; set => product = value; }
        public DateTime EndDate { get => endDate; set => endDate = value; }
        public bool Activated { get => activated; set => activated = value; }
        public string Version { get => version; set => version = value; }
        public bool Demo { get => demo; set => demo = value; }
        public bool Purchased { get => purchased; set => purchased = value; }
        public DateTime LastUpdate { get => lastUpdate; set => lastUpdate = value; }
        public DateTime EndUpdatingDate { get => endUpdatingDate; set => endUpdatingDate = value; }
        public DateTime Time { get => time; set => time = value; }
        public string Other { get => other; set => other = value; }
        public string ProductOther { get => productOther; set => productOther = value; }
    }
}
