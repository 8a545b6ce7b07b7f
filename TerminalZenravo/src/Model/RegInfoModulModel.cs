/*
 * Holds one module's license state: product, tariff and license type names, license end date, the
 * caption and colour for the activation buttons, and connector counts. Most members are plain
 * field-backed properties whose setters only assign, calling nothing on BelbeNor.ViewModelBase.
 * IsOrderDemo, IsLicense and IsModulBought are instead recomputed on every read from TypeLicense
 * and DateLicenseEnd against the current clock.
 */
using System;

namespace TerminalZenravo.Model
{
    class RegInfoModulModel : BelbeNor.ViewModelBase
    {
        private string _typeProduct;

        public string TypeProduct
        {
            get { return _typeProduct; }
            set { _typeProduct = value; 

            }
        }

        private string _typeLicense;

        public string TypeLicense
        {
            get { return _typeLicense; }
            set { _typeLicense = value; }
        }
        

        private string _typeTarif;

        public string TypeTarif
        {
            get { return _typeTarif; }
            set { _typeTarif = value; }
        }


        private string _version;

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// Left unset, this is DateTime.MinValue, so the date-based flags read it as already
        /// expired.
        /// </summary>
        private DateTime _dateLicenseEnd;

        public DateTime DateLicenseEnd
        {
            get { return _dateLicenseEnd; }
            set { _dateLicenseEnd = value; }
        }

        private DateTime _dateEndUpdate;

        public DateTime DateEndUpdate
        {
            get { return _dateEndUpdate; }
            set { _dateEndUpdate = value; }
        }

        private bool _isOrderDemo = true;

        public bool IsOrderDemo
        {
            // The getter never reads _isOrderDemo, so a value set here does not change later
            // reads. It is true only while the end date is in the future and the type is not
            // "Полная": a demo ending tomorrow gives true, and a full license always gives false.
            get { return (this.DateLicenseEnd > DateTime.Now && this.TypeLicense != "Полная"); }
            set { _isOrderDemo = value; }
        }
        private string _btnModulDemoContent;

        public string BtnModulDemoContent
        {
            get { return _btnModulDemoContent; }
            set { _btnModulDemoContent = value; }
        }

        private System.Windows.Media.Brush _btnDemoForegroundColor;

        public System.Windows.Media.Brush BtnDemoForegroundColor
        {
            get { return _btnDemoForegroundColor; }
            set { _btnDemoForegroundColor = value; 

            }
        }

        /// <summary>
        /// Полная лицензия, срок которой не закончился
        /// </summary>
        public bool IsLicense
        {
            // A full license whose end equals the current instant counts as expired.
            get { return this.TypeLicense == "Полная" && this.DateLicenseEnd > DateTime.Now; }
        }

        private bool _isModulBought = true;

        public bool IsModulBought
        {
            // The stored field is not read here either; this is true only for a "Полная" license
            // whose end date has already passed.
            get { return (this.DateLicenseEnd < DateTime.Now && this.TypeLicense == "Полная"); }
            set { _isModulBought = value; }
        }

        private string _btnModulLicenseContent;
        public string BtnModulLicenseContent
        {
            get { return _btnModulLicenseContent; }
            set { _btnModulLicenseContent = value; }
        }

        private System.Windows.Media.Brush _btnLicenseForegroundColor;

        public System.Windows.Media.Brush BtnLicenseForegroundColor
        {
            get { return _btnLicenseForegroundColor; }
            set { _btnLicenseForegroundColor = value; }
        }


        #region Для последней версии приложения TerminalZENRAVO
        private string _other;
        /// <summary>
        /// CheckTypeLicenceAndCount stores the decoded settings text here, then splits it on spaces
        /// and reads the eleventh token as the tariff name.
        /// </summary>
        public string Other
        {
            get { return _other; }
            set { _other = value; }
        }

        // Количество аккаунтов в RM купленных для программы TerminalZENRAVO
        private int _countBuyConnectors;
        /// <summary>
        /// This name and СountAccountRm begin with a Cyrillic letter, so code spelling them with a
        /// Latin C will not find them.
        /// </summary>
        public int СountBuyConnectors
        {
            get { return _countBuyConnectors; }
            set { _countBuyConnectors = value; }
        }

        private int _countAccountRm;
        // Количество активированных аккаунтов программы TerminalZENRAVO
        public int СountAccountRm
        {
            get { return _countAccountRm; }
            set { _countAccountRm = value; }
        }

        private int _countTmpConnectors;
        // Количество временных коннекторов для программы TerminalZENRAVO, которые находятся в статусе тест
        // И тарификация не применяется
        public int CountTmpConnectors
        {
            get { return _countTmpConnectors; }
            set { _countTmpConnectors = value; }
        }

        // Дата окончания действия коннекторов которые находятся в статусе тест
        private DateTime _endDateTmpConnectors;
        public DateTime EndDateTmpConnectors
        {
            get { return _endDateTmpConnectors; }
            set { _endDateTmpConnectors = value; }
        }

        #endregion

    }
}
