/*
 * Builds the key-value parameters for a licensing, update-check or server-check request, and the
 * Header string chooses which set. The constructor stores Header and SessionId and then calls
 * UpdateValue, which fills Parameters from the license and from CurentValue. Parameters is a
 * snapshot, so UpdateValue must run again after license, SessionId or Header change. CurentValue
 * is recomputed on every read from Header and yields a licensing key, a hash of the machine and OS
 * identity, or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using cynolor.Controls.sourse.helpers;
using System.Net.Mail;
using System.Net.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace cynolor.Controls.sourse
{
    public class RequestParameter
    {
        private string productValue;
        private string sessionId;
        private string hashValue;
        private string header;
        private Dictionary<string, object> parameters;
        private string curentValue;
        private bool online;
        // Лицензия, по которой строятся параметры запроса
        public License license;

        public bool Online { get => online; set => online = value; }
        public Dictionary<string, object> Parameters { get => parameters; set => parameters = value; }

        /// <summary>
        /// With the default header "MainProduct" no case matches, so Parameters starts out empty.
        /// </summary>
        public RequestParameter(string product = "MainProduct", string session = "")
        {
            this.Header = product;
            this.SessionId = session;
            UpdateValue();
        }

        public void UpdateValue()
        {
            switch (this.Header)
            {
                case "Licensing":
                    // A non-empty SessionId sends the full license description, and an empty one
                    // sends only action, key and time. Both branches read license, so it must be
                    // assigned before this runs.
                    if (this.SessionId != "")
                    {
                        this.Parameters = new Dictionary<string, object>()
                        {
                            {"action", "startlicensing"},
                            {"secretkey", this.CurentValue},
                            {"time", RequestParameter.GetTimeStamp(license.Time)},
                            {"productname", license.Product},
                            {"product", license.ProductOther},
                            {"compname", Environment.MachineName },
                            {"licensenumber", license.Other},
                            {"comment", license.EndDate.ToString()}
                        };
                    }
                    else
                    {
                        this.Parameters = new Dictionary<string, object>()
                        {
                            {"action", "startlicensing"},
                            {"secretkey", this.CurentValue},
                            {"time", RequestParameter.GetTimeStamp(license.Time)}
                        };
                    }
                    break;
                case "CheckUpdates":
                    this.Parameters = new Dictionary<string, object>()
                    {
                        {"action", "startupdating"},
                        {"secretkey", this.CurentValue },
                        {"productname", license.Product },
                        {"product", license.ProductOther },
                        {"compname", Environment.MachineName },
                        {"licensenumber", license.Other },
                        {"typereleases", "routine" }
                    };
                    break;
                // CurentValue has no CheckServer case and returns "", so "hash" is sent empty
                // while "hashpath" carries SessionId.
                case "CheckServer":
                    this.Parameters = new Dictionary<string, object>()
                    {
                        {"action", "check" },
                        {"hash", this.CurentValue },
                        {"hashpath", this.SessionId }
                    };
                    break;
                default:
                    this.Parameters = new Dictionary<string, object>();
                    break;
            }
        }
        public string CurentValue {
            get
            {
                switch (this.Header)
                {
                    case "Licensing":
                        return this.GetLicensingKey();
                    case "CheckUpdates":
                        return GetComputerHash();
                    default:
                        return "";
                }
            }
            // The stored curentValue is never returned by the getter. GetComputerHash and
            // GetSessionKey read it as an extra hash input instead.
            set => curentValue = value; }

        public string Header { get => header; set => header = value; }

        /// <summary>
        /// SessionId is compared only with "", so any other value, null included, takes the
        /// session-key path.
        /// </summary>
        private string GetLicensingKey()
        {
            if (this.SessionId != "")
            {
                return GetSessionKey();
            }
            return BuildLicenseKey();
        }

        public string SessionId { get => sessionId; set => sessionId = value; }

        /// <summary>
        /// Counts seconds from the Unix epoch and returns a UTC-kind date, e.g. 90 gives 1970-01-01
        /// 00:01:30 UTC.
        /// </summary>
        public static DateTime GetDateFromTimestamp(int timestamp)
        {
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            dt = dt.AddSeconds(timestamp);
            return dt;
        }

        /// <summary>
        /// ToUniversalTime treats local and unspecified times as local before the epoch is
        /// subtracted. The int cast drops fractions, so 00:01:30.7 UTC gives 90.
        /// </summary>
        public static int GetTimeStamp(DateTime timestamp)
        {
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return (int)(timestamp.ToUniversalTime() - dt).TotalSeconds;
        }

        /// <summary>
        /// Hashes OS platform, version parts, user domain and machine name plus one extra string.
        /// The argument is replaced by the stored curentValue, or by a fixed default when that is
        /// empty, so the result changes only with the machine, the OS or that stored value.
        /// </summary>
        private string GetComputerHash(string o = "")
        {
            string k = "";
            o = this.curentValue ?? "";
            if (o == "")
            {
                o = "<DEFAULT_COMPUTER_KEY>";
            }
            // From major version 10 up, the hash is cut to its first 64 characters and
            // lower-cased, which needs a hash of at least that length or Substring throws. Older
            // systems get the hash unchanged, so the two forms can differ in length and case.
            if (Convert.ToInt32(Environment.OSVersion.Version.Major) >= 10)
            {
                k = cynolor.Controls.sourse.HashHelper.ComputeHash(Environment.OSVersion.Platform.ToString() + Environment.OSVersion.Version.Major.ToString() + Environment.OSVersion.Version.Minor.ToString() + Environment.OSVersion.Version.Build.ToString() + Environment.OSVersion.Version.Revision.ToString() + Environment.UserDomainName + Environment.MachineName + o).Substring(0, 64).ToLower();
            }
            else
            {
                k = cynolor.Controls.sourse.HashHelper.ComputeHash(Environment.OSVersion.Platform.ToString() + Environment.OSVersion.Version.Major.ToString() + Environment.OSVersion.Version.Minor.ToString() + Environment.OSVersion.Version.Build.ToString() + Environment.OSVersion.Version.Revision.ToString() + Environment.UserDomainName + Environment.MachineName + o);
            }
            return k;
        }
        /// <summary>
        /// Hashes machine hash + curentValue + SessionId, with a fixed default standing in for an
        /// empty SessionId. It returns "" only when the machine hash is empty.
        /// </summary>
        private string GetSessionKey(string o = "")
        {
            string j = "";
            o = this.SessionId;
            if (o == "")
            {
                o = "<DEFAULT_SESSION_KEY>";
            }
            if (this.GetComputerHash() != "")
            {
                j = cynolor.Controls.sourse.HashHelper.ComputeHash(this.GetComputerHash() + curentValue + o);
            }
            return j;
        }
        /// <summary>
        /// Returns six "||"-separated parts: a hash over timestamp, product, machine hash and a
        /// fixed constant, then those four in clear, then the machine name, e.g.
        /// H||90||App||abc||K||PC.
        /// </summary>
        private string BuildLicenseKey()
        {
            string j;
            string o = RequestParameter.GetTimeStamp(license.Time).ToString();
            string as1 = license.Product;
            string by = this.GetComputerHash();
            string cy = "<LICENSE_SALT>";
            string d = Environment.MachineName;
            j = cynolor.Controls.sourse.HashHelper.ComputeHash(o + as1 + by + cy) + "||" + o + "||" + as1 + "||" + by + "||" + cy + "||" + d;
            return j;
        }
        /// <summary>
        /// Builds exactly the same string as BuildLicenseKey from the same inputs.
        /// </summary>
        private string BuildLicenseKeyAlt()
        {
            string j;
            string o = RequestParameter.GetTimeStamp(license.Time).ToString();
            string as1 = license.Product;
            string by = this.GetComputerHash();
            string cy = "<LICENSE_SALT>";
            string d = Environment.MachineName;
            j = cynolor.Controls.sourse.HashHelper.ComputeHash(o + as1 + by + cy) + "||" + o + "||" + as1 + "||" + by + "||" + cy + "||" + d;
            return j;
        }
    }
}
