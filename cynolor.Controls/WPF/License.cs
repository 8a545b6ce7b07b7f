namespace cynolor.Controls.WPF
{
    /// <summary>
    /// Лицензия программы: учетная запись на сервере лицензий, тип лицензии и срок в днях.
    /// Хранится в DemoLicense.xml (XmlSerializer).
    /// </summary>
    public class License
    {
        public string Uid { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Registration, Demo, Licence или DemoTime
        /// </summary>
        public string LicenseType { get; set; }

        public int Time { get; set; }
    }
}
