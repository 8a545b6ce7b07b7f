/*
 * Moves TransaqConnector settings between two stores and the live connector object. The log level
 * lives in an XML file whose path comes from TempCommonSettings. Login, encrypted password, host,
 * port, history flag, auto-connect and the reconnect window live as an XML string in
 * TwsSettingsSingleton's TrConSettingModels. Load reads the file's log level, then copies the
 * model's values into the connector and into TerminalManager's static reconnect times. Save goes
 * the other way: it writes the log level back to the file, then rewrites the model's XML string
 * from the connector's current values. Each step parses the stored string afresh and serialises it
 * back, so later steps see earlier edits.
 */
using Adapter.TransaqConnector.Model;
using BelbeNor.Common;
using BelbeNor.CommonSettings;
using BelbeNor.CommonSettings.Terminals;
using BelbeNor.Terminals;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Adapter.TransaqConnector.Settings
{
    internal class History   //Класса для заполнения и чтения файлов настроек 
    {
        /// <summary>
        /// The connector that Load fills and Save reads from.
        /// </summary>
        private TransaqConnectorClass _trCon;
        private readonly object _path;
        public History(TransaqConnectorClass trCon, string path)
        {
            _trCon = trCon;
            _path = path;
        }

        public void Load()
        {
            var setMain = TempCommonSettings.Instanse;

            // Nothing is loaded, not even the model values, when the file is missing or empty;
            // XElement.Load would throw on an empty file.
            if (File.Exists(setMain.PathHistorySettingTws) && new FileInfo(setMain.PathHistorySettingTws).Length > 0)
            {
                // The element name MainSetiings must match the one Save looks up, since both
                // search by this exact string.
                _trCon.CmbxLevelLogs = MyConvertToType.StringToInt(XElement.Load(setMain.PathHistorySettingTws).Element("MainSetiings")?.Element("LevelLogs")?.Value);

                GetTrCommonSettings();
                GetTrConItemsSettings();
            }
        }

        /// <summary>
        /// Copies the model's XML into the connector; a null model or blank string leaves
        /// everything untouched. The stored password is RSA-encrypted, and DecryptRsa here is the
        /// inverse of the EncryptRsa call in SetTrConCommonSettings.
        /// </summary>
        private TrConSettingModel GetTrCommonSettings()
        {
            TrConSettingModel trConSetting = TwsSettingsSingleton.Instance.TrConSettingModels;
            if (!string.IsNullOrWhiteSpace(trConSetting?.TrConSettingAsXml))
            {
                XElement trConSettingElement = XElement.Parse(trConSetting.TrConSettingAsXml);

                #region Настройки для коннекта TransaqConnector
                string login = trConSettingElement.Element("TrConOption")?.Element("Login")?.Value;
                string pass = PasswordEncryptor.DecryptRsa(trConSettingElement.Element("TrConOption")?.Element("Password")?.Value);

                _trCon.PwHashHex = trConSettingElement.Element("TrConOption")?.Element("PwHashHex")?.Value;
                _trCon.TimeStampHex = trConSettingElement.Element("TrConOption")?.Element("TimeStampHex")?.Value;

                // Each value is copied only when present and non-blank, so a missing element keeps
                // the connector's current value instead of resetting it.
                if (!string.IsNullOrWhiteSpace(trConSettingElement.Element("TrConOption")?.Element("UseHistory")?.Value))
                    _trCon.UseHistory = MyConvertToType.StringToBool(trConSettingElement.Element("TrConOption")?.Element("UseHistory")?.Value);
                if (!string.IsNullOrWhiteSpace(login))
                    _trCon.Login = login;
                if (!string.IsNullOrWhiteSpace(pass))
                    _trCon.Password = pass;

                // Compares the raw values with "", and a missing element gives null, which is not
                // "". So absent Login or Password elements also set IsRemove; only an element
                // present with empty text leaves it unchanged.
                if (trConSettingElement.Element("TrConOption")?.Element("Login")?.Value != "" && trConSettingElement.Element("TrConOption")?.Element("Password")?.Value != "")
                {
                    _trCon.IsRemove = true;
                }
                #endregion
                #region Настройки для автоподключения TransaqConnector и таймера реконнекта
                if (!string.IsNullOrWhiteSpace(trConSettingElement.Element("ConnectorSetting")?.Element("IsAutoConnectTrCon")?.Value))
                    _trCon.AutoConnectBox = MyConvertToType.StringToBool(trConSettingElement.Element("ConnectorSetting")?.Element("IsAutoConnectTrCon")?.Value);

                // TimeSpan.Parse throws on text such as "25:00" or "abc", and nothing here catches
                // it. A bad stored time ends Load after the earlier fields were already applied.
                if (!string.IsNullOrWhiteSpace(trConSettingElement.Element("ConnectorSetting")?.Element("StartTimeReconnect")?.Value))
                    TerminalManager.TimeReconnectStartTrCon = TimeSpan.Parse(trConSettingElement.Element("ConnectorSetting")?.Element("StartTimeReconnect")?.Value);
                if (!string.IsNullOrWhiteSpace(trConSettingElement.Element("ConnectorSetting")?.Element("StopTimeReconnect")?.Value))
                    TerminalManager.TimeReconnectStopTrCon = TimeSpan.Parse(trConSettingElement.Element("ConnectorSetting")?.Element("StopTimeReconnect")?.Value);
                #endregion
            }

            return trConSetting;
        }

        /// <summary>
        /// Builds one TrConItem per TrConItem child under TrConOption/TrConItems, in document
        /// order. A missing ClassCode, SecCode or Board leaves that property null, and an absent
        /// TrConItems node gives an empty list.
        /// </summary>
        private List<TrConItem> GetTrConItemsSettings()
        {
            var mes = new List<TrConItem>();

            TrConSettingModel trConSetting = TwsSettingsSingleton.Instance.TrConSettingModels;

            if (!string.IsNullOrWhiteSpace(trConSetting?.TrConSettingAsXml))
            {
                XElement trConSettingElement = XElement.Parse(trConSetting.TrConSettingAsXml);
                var trConItems = trConSettingElement.Element("TrConOption")?.Element("TrConItems");

                if (trConItems != null)
                {
                    foreach (var elTrConItem in trConItems.Elements("TrConItem"))
                    {
                        mes.Add(new TrConItem()
                        {
                            ClassCode = elTrConItem.Element("ClassCode")?.Value,
                            SecCode = elTrConItem.Element("SecCode")?.Value,
                            Board = elTrConItem.Element("Board")?.Value,
                        });
                    }
                }

            }

            return mes;
        }

        public void Save()
        {
            var setMain = TempCommonSettings.Instanse;

            // An empty file is created when missing so the length check can run. A fresh empty
            // file yields a null root, and then the log level is not written at all.
            if (!File.Exists(setMain.PathHistorySettingTws))
                using (var connection = File.Create(setMain.PathHistorySettingTws))
                    connection.Close();

            var mainSettings = new FileInfo(setMain.PathHistorySettingTws).Length > 0
                ? XElement.Load(setMain.PathHistorySettingTws)
                : null;

            // Only an existing MainSetiings/LevelLogs element is updated; no elements are added to
            // the file.
            mainSettings?.Element("MainSetiings")?.Element("LevelLogs")?.SetValue(_trCon.CmbxLevelLogs);

            mainSettings?.Save(setMain.PathHistorySettingTws);

            TrConSettingModel trConSetting = TwsSettingsSingleton.Instance.TrConSettingModels;

            // Order matters here. SetTrConCommonSettings first stores its edited XML in this same
            // model. GetTrConItemsSettings then reparses that updated string, and SetTrConSettings
            // writes the items back, so the TrConItems node is regenerated from its own content.
            if (trConSetting != null)
            {
                SetTrConCommonSettings(trConSetting);
                SetTrConSettings(GetTrConItemsSettings());
            }
        }

        private void SetTrConCommonSettings(TrConSettingModel set)
        {
            // Any exception, such as from a malformed string or from EncryptRsa, is swallowed. The
            // string is assigned only at the end, so a failure leaves the model's XML exactly as
            // it was.
            try
            {
                // задание настроек таймера авто-реконнекта
                if(set.TrConSettingAsXml == null)
                    return;

                XElement trConSettignElement = XElement.Parse(set.TrConSettingAsXml);

                if (trConSettignElement.Element("TrConOption")?.Element("Login")?.Value != "" && trConSettignElement.Element("TrConOption")?.Element("Password")?.Value != "")
                {
                    _trCon.IsRemove = true;
                }

                // SetValue only touches elements that already exist and creates none, so a missing
                // Host or Port element stays missing.
                trConSettignElement.Element("TrConOption")?.Element("Login")?.SetValue(_trCon.Login);
                trConSettignElement.Element("TrConOption")?.Element("Password")?.SetValue(PasswordEncryptor.EncryptRsa(_trCon.Password));

                trConSettignElement.Element("TrConOption")?.Element("Host")?.SetValue(_trCon.Host);
                trConSettignElement.Element("TrConOption")?.Element("Port")?.SetValue(_trCon.Port);

                trConSettignElement.Element("TrConOption")?.Element("UseHistory")?.SetValue(_trCon.UseHistory);

                trConSettignElement.Element("TrConOption")?.Element("PwHashHex")?.SetValue(_trCon.PwHashHex);
                trConSettignElement.Element("TrConOption")?.Element("TimeStampHex")?.SetValue(_trCon.TimeStampHex);


                // Only IsAutoConnect of this object is used below; the PeriodBox minutes go into
                // the constructor but are not written to the XML.
                SettingAuto settingAuto = new SettingAuto(_trCon.AutoConnectBox, TimeSpan.FromMinutes(_trCon.PeriodBox));

                // Each ConnectorSetting value is overwritten only when the stored one is
                // non-blank, so an empty IsAutoConnectTrCon or reconnect time stays empty. The
                // times come from TerminalManager's statics, which Load filled.
                if (!string.IsNullOrWhiteSpace(trConSettignElement.Element("ConnectorSetting")?.Element("IsAutoConnectTrCon")?.Value))
                    trConSettignElement.Element("ConnectorSetting").Element("IsAutoConnectTrCon").Value = settingAuto.IsAutoConnect.ToString();

                if (!string.IsNullOrWhiteSpace(trConSettignElement.Element("ConnectorSetting")?.Element("StartTimeReconnect")?.Value))
                    trConSettignElement.Element("ConnectorSetting").Element("StartTimeReconnect").Value = TerminalManager.TimeReconnectStartTrCon.ToString();

                if (!string.IsNullOrWhiteSpace(trConSettignElement.Element("ConnectorSetting")?.Element("StopTimeReconnect")?.Value))
                    trConSettignElement.Element("ConnectorSetting").Element("StopTimeReconnect").Value = TerminalManager.TimeReconnectStopTrCon.ToString();
                
                set.TrConSettingAsXml = trConSettignElement.ToString();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces the children of TrConOption/TrConItems with one TrConItem element per list
        /// entry. An empty list clears them, and if either parent element is missing the items are
        /// not written. UseHistory is also written again from the connector.
        /// </summary>
        private void SetTrConSettings(List<TrConItem> @set)
        {
            TrConSettingModel trConSetting = TwsSettingsSingleton.Instance.TrConSettingModels;
            if (trConSetting?.TrConSettingAsXml == null)
            {
                return;
            }
            XElement trConSettingElement = XElement.Parse(trConSetting.TrConSettingAsXml);

            XElement trConItems = new XElement("TrConItems");
            foreach (var itemH in @set)
            {
                trConItems.Add(new XElement("TrConItem",
                                new XElement("ClassCode", itemH.ClassCode),
                                new XElement("SecCode", itemH.SecCode),
                                new XElement("Board", itemH.Board)));
            }
            // ReplaceNodes takes the wrapper's children, so the existing TrConItems element keeps
            // its place and the temporary wrapper itself is not inserted.
            trConSettingElement.Element("TrConOption")?.Element("TrConItems")?.ReplaceNodes(trConItems.Nodes());
            trConSettingElement.Element("TrConOption")?.Element("UseHistory")?.SetValue(_trCon.UseHistory);
            trConSetting.TrConSettingAsXml = trConSettingElement.ToString();
        }
    }
}
