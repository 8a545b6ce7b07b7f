/*
 * Connects user modules to the host window and to stored data. Window checks and window additions
 * are passed on to whatever handlers the host subscribed. License strings are decrypted with
 * TripleDES, split on '#', stored once per serial and evaluated by CheckLicense, which sets
 * IsLogin, DateEndLicense and AddInfoLicese. Robot list items are updated as robots are added,
 * removed, loaded and saved. Robot configurations are kept as AES-encrypted JSON keyed by the
 * current Windows user name, written by SaveRobot and read back by GetRobot, where
 * RobotsSerializationBinder limits which types may be created.
 */
using Adapter;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using ModulSolution.Config;
using ModulSolution.Model;
using ModulSolution.ViewModel;
using BelbeNor;
using BelbeNor.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls;
using DralaTec.Model;
using Microsoft.CSharp;
using System.Collections;
using System.Reflection;
using ModulSolution.View;
using Ionic.Zip;
using System.Xml;
using System.Xml.Serialization;
using ModulSolution.View.AllWindow;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Security.Principal;

namespace ModulSolution.Logic
{
    public partial class UserModulLogic
    {
        /// <summary>
        /// Backing delegates for the two custom events; the add and remove accessors combine
        /// handlers here, and the Raise_ methods read them.
        /// </summary>
        private CheckOpenWindow _compOpenWindow;
        private AddWindow _addWindow;

        /// <summary>
        /// Проверка на то открыто ли окно
        /// </summary>
        public event CheckOpenWindow OnCheckOpenWindow
        {
            add { _compOpenWindow += value; }
            remove { _compOpenWindow -= value; }
        }

        /// <summary>
        /// With several subscribers a multicast delegate returns only the last handler's value;
        /// with none the answer is false.
        /// </summary>
        public bool Raise_CheckOpenWindow(string name)
        {
            // The local copy keeps the delegate from becoming null between the check and the call
            // if a handler unsubscribes on another thread.
            var temp = _compOpenWindow;
            return temp != null ? temp(name) : false;
        }

        /// <summary>
        /// Добавлние окна
        /// </summary>
        public event AddWindow OnAddWindow
        {
            add { _addWindow += value; }
            remove { _addWindow -= value; }
        }

        /// <summary>
        /// Does nothing when no host handler is subscribed.
        /// </summary>
        public void Raise_AddWindow(DocumentPanel panel)
        {
            var temp = _addWindow;
            if (temp != null) temp(panel);
        }

        /// <summary>
        /// Window-thread dispatcher, set in the constructor; AddLogToRobot calls Invoke on it
        /// synchronously, so logging waits until the window thread has added the line.
        /// </summary>
        private Dispatcher _mainDispatcher;
        private LogicModuls _logicModul;
        private DateTime _dateEndLicense;
        private bool _isLogin = false;
        private string _addInfoLicese;

        /// <summary>
        /// The returned name is the key material for robot files through KeyGenerator, so files
        /// written under one Windows account cannot be read back under another.
        /// </summary>
        public string GetUserName()
        {
            return WindowsIdentity.GetCurrent().Name;
        }

        public AllTerminals AllTerminal { get; set; }

        public Dispatcher MainDispatcher
        {
            get { return _mainDispatcher; }
            set { _mainDispatcher = value; }
        }

        Storages _storage;

        public UserModulLogic(AllTerminals term, LogicModuls logicModul, Dispatcher dispatcher, Storages storage)
        {
            AllTerminal = term;
            _mainDispatcher = dispatcher;
            _logicModul = logicModul;
            _storage = storage;
        }

        /// <summary>
        /// text is Base64 of a UTF-8 string encrypted with TripleDES in ECB mode with PKCS7
        /// padding. The key is the 16-byte MD5 hash of secret, or of a fixed built-in phrase when
        /// secret is empty. Bad Base64 or a wrong key throws from Convert or TransformFinalBlock
        /// before any state changes.
        /// </summary>
        public void GetLicense(string text, string secret, bool check = false)
        {
            byte[] encrypted = Convert.FromBase64String(text);
            string decrypted = String.Empty;

            using (var md5 = new MD5CryptoServiceProvider())
            {
                using (var tdes = new TripleDESCryptoServiceProvider())
                {
                    /// Ключ шифровки
                    tdes.Key = secret.Equals("") ? md5.ComputeHash(Encoding.UTF8.GetBytes("LICENSE_KEY_PLACEHOLDER")) : md5.ComputeHash(Encoding.UTF8.GetBytes(secret));
                    tdes.Mode = CipherMode.ECB;
                    tdes.Padding = PaddingMode.PKCS7;

                    using (var transform = tdes.CreateDecryptor())
                    {
                        /// Получение описания лицензии
                        byte[] cipher = encrypted;
                        byte[] bytes = transform.TransformFinalBlock(cipher, 0, cipher.Length);
                        decrypted = Encoding.UTF8.GetString(bytes);
                    }
                }
            }

            // Fields after the split: 1 serial, 2 valid-to date, 3 valid-from date, 4 user count;
            // fewer fields make the indexing below throw.
            var license = decrypted.Split('#');

            // In check mode the license is only re-evaluated and reported as a check; storage is
            // not touched.
            if (check)
            {
                CheckLicense(license, false);
                return;
            }

            // A serial already in storage is not added again, only evaluated; decoding the same
            // key twice leaves one My_licenses entry and reports activation both times.
            if (_storage.UserLicenses.Count(x => x.Serial == license[1]) != 0)
            {
                CheckLicense(license);
                return;
            }
            // The initializer parses every field before Add runs, so an unparsable date or count
            // throws and nothing is stored.
            _storage.UserLicenses.Add(new My_licenses()
            {
                Serial = license[1],
                Activ_to = Convert.ToDateTime(license[2]),
                Activ_from = Convert.ToDateTime(license[3]),
                Users_count = Convert.ToInt32(license[4]),
            });

            CheckLicense(license);
        }

        /// <summary>
        /// Written only by CheckLicense; holds the valid-to date even when the license is not
        /// currently in force.
        /// </summary>
        public DateTime DateEndLicense
        {
            get { return _dateEndLicense; }
            private set { _dateEndLicense = value; }
        }

        /// <summary>
        /// True only while the current time lies between valid-from and valid-to inclusive, as of
        /// the last CheckLicense call.
        /// </summary>
        public bool IsLogin
        {
            get { return _isLogin; }
            private set { _isLogin = value; }
        }

        public string AddInfoLicese
        {
            get { return _addInfoLicese; }
            private set { _addInfoLicese = value; }
        }

        /// <summary>
        /// The robot list item is found by name on the window thread. Any exception inside,
        /// including a missing item, is caught and ignored, and the message is then lost.
        /// </summary>
        public void AddLogToRobot(string mes, BaseRobotModel brm)
        {
            _mainDispatcher.Invoke(new Action(() =>
            {
                var item = _logicModul.ListRobots.FirstOrDefault(x => x.Name == brm.Name);
                try
                {
                    // Child robots get their parent's name in the line, as "time :: Parent ::
                    // Child :: message"; others get "time :: Name :: message".
                    if (brm.Parent != null)
                        item.Log.Add($"{DateTime.Now} :: {brm.Parent.Name} :: {brm.Name} :: {mes}");
                    else
                        item.Log.Add($"{DateTime.Now} :: {brm.Name} :: {mes}");

                    // The newest line becomes the selection and is shown in the item's cell.
                    item.SelectedItem = item.Log.Last();
                    item.CellValue = item.SelectedItem;
                }
                catch { }
            }));
        }

        /// <summary>
        /// Registers one more instance with the list item of the same name; if no item matches,
        /// nothing changes.
        /// </summary>
        public void AddRobot(BaseRobotModel brm)
        {
            var item = _logicModul.ListRobots.FirstOrDefault(x => x.Name.Equals(brm.Name));
            if (item != null)
            {
                item.Name = brm.Name;
                item.ListGUIDRobot.Add(brm.GuidRobotItem);
                item.LastUpdate = DateTime.Now;
                // The icon is taken from the robot only for panel items.
                if(item.IsPanel)
                item.IconType = brm.Image;
                item.Count++;
                item.LogicAlert.MainListInstrumentAlreadyInProgram.Add(brm.GuidRobotItem);

                // Text is "All" when more than one instrument is selected; otherwise it is the
                // single instrument's class code and security code, so class A with code B gives
                // "A B".
                item.Instrument = item.ListGUIDSelected.Count() > 1 ? "All" : String.Format("{0} {1}", item.ListGUIDSelected[0].ClassCode, item.ListGUIDSelected[0].SecCode);

                // Accounts are added only if not present; boards are compared on Item1 alone, so
                // the same board name with a different second value is not added again.
                if (item.AccountsList.FirstOrDefault(x => x.Equals(brm.Account)) == null)
                    item.AccountsList.Add(brm.Account);

                if (item.TradeAccount.FirstOrDefault(x => x.Equals(brm.Account)) == null)
                    item.TradeAccount.Add(brm.Account);

                if (item.BoardsList.FirstOrDefault(x => x.Item1.Equals(brm.Board.Item1)) == null)
                    item.BoardsList.Add(brm.Board);

                if (item.ListBoards.FirstOrDefault(x => x.Item1.Equals(brm.Board.Item1)) == null)
                    item.ListBoards.Add(brm.Board);
            }
        }

        /// <summary>
        /// Reverses AddRobot for one instance: drops its GUID, decrements Count and removes its
        /// instrument and one account. TradeAccount and both board lists are left as they are.
        /// </summary>
        public void DelRobot(BaseRobotModel brm)
        {
            var item = _logicModul.ListRobots.FirstOrDefault(x => x.Name.Equals(brm.Name));
            if (item != null)
            {
                item.Name = brm.Name;
                item.ListGUIDRobot.Remove(brm.GuidRobotItem);
                item.Count--;
                item.LastUpdate = DateTime.Now;
                item.IconType = brm.Image;
                item.LogicAlert.MainListInstrumentAlreadyInProgram.Remove(brm.GuidRobotItem);
                // The instrument is matched by a new GUIDSelected built from the robot's class
                // code and instrument.
                if (item.ListGUIDSelected.Contains(new GUIDSelected() { ClassCode = brm.TypeClassCode, SecCode = brm.Instrument }))
                    item.ListGUIDSelected.Remove(new GUIDSelected() { ClassCode = brm.TypeClassCode, SecCode = brm.Instrument });
                item.Instrument = item.ListGUIDSelected.Count() > 1 ? "All" : String.Format("{0} {1}", item.ListGUIDSelected[0].ClassCode, item.ListGUIDSelected[0].SecCode);
                var account = item.AccountsList.FirstOrDefault(x => x.Equals(brm.Account));
                if (account != null)
                    item.AccountsList.Remove(account);
            }
        }

        /// <summary>
        /// The robot gets the module strategy and its test script, and LogicModuls then drives it.
        /// </summary>
        public void AddEvent(RobotsItem robotItem, BaseRobotModel brm)
        {
            // Робот модуля получает логику стратегии модуля и запускается логикой роботов
            _logicModul.AddEvenForModuls(brm, robotItem.Stratetgy, (DralaTec.ModulScriptModel)robotItem.Stratetgy.InstanceModLogic.GetScriptForTest());
        }

        /// <summary>
        /// Panel items take their terminal configuration from the first selected instrument and
        /// restore the cell value remembered for the selected instrument; other items reload their
        /// saved robots and reattach each one.
        /// </summary>
        public void Load(RobotsItem robotItem)
        {
            if (robotItem.IsPanel)
            {
                Adapter.StrConfiguration config = AllTerminal.DictTerminal[robotItem.ListGUIDSelected[0].Guid].StrConfiguration;
                robotItem.Instrument = robotItem.ListGUIDSelected.Count() > 1 ? "All" : String.Format("{0} {1}", robotItem.SelectedInstrument.ClassCode, robotItem.SelectedInstrument.SecCode);
                // The scan is awaited synchronously through Result, and any failure is ignored.
                if (sceanItem == null || sceanItem.Instruments == null)
                    try
                    {
                        ScanItemDimensionalType scan = _logicModul.Scaner.GetAllSettingsAsync(robotItem.SelectedInstrument, config).Result;
                    }
                    catch { }

                Dictionary<string, string> dictCellValue = _dictPositionCellValue;
                if (dictCellValue == null)
                {
                    dictCellValue = new Dictionary<string, string>();
                }
                // When the instrument has no remembered value, TryGetValue leaves str null and the
                // current CellValue stays.
                string str = "";
                dictCellValue.TryGetValue(robotItem.SelectedInstrument.GetInstrumentName, out str);
                if (str != null)
                    robotItem.CellValue = str;
            }
            else
            {
                // Роботы модуля, сохраненные в его папке, снова получают логику стратегии
                robotItem.BaseRobotModelList = new History().LoadBaseRobotModel(robotItem.Stratetgy.Path, robotItem.Stratetgy.NameStratetgy) ?? robotItem.BaseRobotModelList;
                // If loading returned null, the existing list is kept and its robots are bound
                // again.
                foreach (var brm in robotItem.BaseRobotModelList)
                    AddEvent(robotItem, brm);
            }
        }

        /// <summary>
        /// Panel cell values are remembered in memory, keyed by instrument name, only for names in
        /// _queueStrategySaveStart. Non-panel items have their robot list written to the strategy
        /// folder after it passes through RemoveVirtualDealsFromTradeListBeforeSave.
        /// </summary>
        public void Save(RobotsItem robotItem)
        {
            if (_queueStrategySaveStart.Contains(robotItem.Name))
                if (robotItem.IsPanel)
                {
                    if (_dictPositionCellValue == null)
                    {
                        _dictPositionCellValue = new Dictionary<string, string>();
                    }
                    _dictPositionCellValue[robotItem.SelectedInstrument.GetInstrumentName] = robotItem.CellValue;
                }
            if (!robotItem.IsPanel)
                new History().SaveBaseRobotModel(_logicModul.RemoveVirtualDealsFromTradeListBeforeSave(robotItem).BaseRobotModelList, robotItem.Stratetgy.Path, robotItem.Stratetgy.NameStratetgy);
        }

        /// <summary>
        /// Returns the stored robot whose GuidRobotItem equals brm's, and also replaces
        /// brm.ParamsMeaning with the stored values. The result is null when there is no settings
        /// file or no matching robot.
        /// </summary>
        public BaseRobotModel CopyRobot(BaseRobotModel brm)
        {
            string assemblyList = ChekcDirectory("LIB");
            if (Directory.GetFiles(assemblyList).Length > 0)
            {
                // Each LIB archive is extracted into the working directory before the settings
                // file is read; files already there are kept.
                foreach (var zipPath in Directory.GetFiles(assemblyList))
                {
                    ZipFile zip = new ZipFile(zipPath);
                    zip.ExtractAll(System.IO.Directory.GetCurrentDirectory(), ExtractExistingFileAction.DoNotOverwrite);
                }
            }

            // Relative path "TypeRobot\Configurations" under the current directory.
            string path = String.Format(@"{0}\{1}", brm.TypeRobot, "Configurations");

            // Defaults to an empty List of brm's runtime type; when the file exists, it is
            // replaced by the List<object> that GetRobot returns.
            var TypedListGetType = typeof(List<>);
            var constructedListType = TypedListGetType.MakeGenericType(brm.GetType());
            var insRobots = (IList)Activator.CreateInstance(constructedListType);

            if (File.Exists(path + "\\Configurations.settings"))
                insRobots = GetRobot(path, "Configurations.settings") as IList;


            if (insRobots != null && insRobots.Count > 0)
                foreach (object robot in insRobots)
                {
                    var baseRobot = robot as BaseRobotModel;
                    if (baseRobot != null && baseRobot.GuidRobotItem == brm.GuidRobotItem)
                    {
                        /// костыль после java base
                        brm.ParamsMeaning.Clear();
                        // ParamsMeaning is read by reflection from the stored robot, duplicates
                        // are removed and each element is cast to AccountType.
                        brm.ParamsMeaning.AddRange(((IEnumerable<object>)baseRobot.GetType().
                        GetProperty("ParamsMeaning").GetValue(baseRobot, null)).Distinct().Cast<AccountType>());
                        return baseRobot;
                    }
                }
            return null;
        }

        /// <summary>
        /// Creates the folder under the current directory if it is missing and returns its full
        /// path.
        /// </summary>
        private string ChekcDirectory(string nameDir)
        {
            var directoryPath = System.IO.Directory.GetCurrentDirectory() + @"\" + nameDir;
            if (!Directory.Exists(directoryPath))
                System.IO.Directory.CreateDirectory(System.IO.Directory.GetCurrentDirectory() + @"\" + nameDir);

            return directoryPath;
        }

        /// <summary>
        /// Reads the whole file, decrypts it with the user-name key and deserializes JSON into
        /// List&lt;object&gt;, letting $type names pick each object's type through
        /// RobotsSerializationBinder. Returns null when the file does not exist.
        /// </summary>
        private object GetRobot(string nameDir, string name)
        {
            string status = $@"{nameDir}\{name}";
            if (File.Exists(status))
            {
                using (Stream fileStream = new FileStream(status, FileMode.Open, FileAccess.Read, FileShare.Read)) // прочитаем сериализованные данные
                {
                    var file = System.IO.File.ReadAllBytes(status);
                    MemoryStream input = new MemoryStream();
                    MemoryStream output = new MemoryStream();

                    // With false, KeyGenerator returns just the user name, so the file is tied to
                    // the account and not to the computer.
                    var key = KeyGenerator(false, GetUserName());
                    input.Write(file, 0, file.ToArray().Length);
                    input.Position = 0;

                    var cryptic = new Cipher();
                    cryptic.CipherKey = key;
                    cryptic.Decrypt(input, output);
                    input.Close();

                    var binFormat = new Newtonsoft.Json.JsonSerializer();
                    binFormat.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects;
                    binFormat.SerializationBinder = new RobotsSerializationBinder();


                    // Decrypt leaves output positioned at its end; the reader must start from the
                    // beginning.
                    output.Position = 0;
                    using (var strReader = new StreamReader(output))
                    using (var jsonReader = new Newtonsoft.Json.JsonTextReader(strReader))
                    {
                        return binFormat.Deserialize<List<object>>(jsonReader);
                    }
                }
            }
            else return null;
        }

        /// <summary>
        /// Mirror of GetRobot: JSON with TypeNameHandling.Objects writes a $type for each object,
        /// which the binder checks on reading. The result is encrypted and written over
        /// nameDir\name. Every exception is caught and ignored.
        /// </summary>
        private void SaveRobot(object list, string nameDir, string name)
        {
            try
            {
                var path = ChekcDirectory(nameDir);

                var _rawmem = new MemoryStream();

                // Запаковка в поток для шифрации
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(list, Newtonsoft.Json.Formatting.None,
                    new Newtonsoft.Json.JsonSerializerSettings
                    {
                        TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects
                    });

                var input = Encoding.UTF8.GetBytes(json);
                _rawmem.Write(input, 0, input.Length);

                // Шифрация
                var cryptic = new Cipher();
                var output = new MemoryStream();
                var key = KeyGenerator(false, GetUserName());
                // Writing left the stream at its end; Encrypt copies from the current position.
                _rawmem.Position = 0;
                cryptic.CipherKey = key;
                cryptic.Encrypt(_rawmem, output);


                /// Запись 
                string pathSave = $@"{nameDir}\{name}";
                using (var fileStream = new FileStream(pathSave, FileMode.Create))
                {
                    output.Position = 0;
                    output.WriteTo(fileStream);
                }
            }
            catch { }
        }

        /// <summary>
        /// One "ClassCode SecCode" string per entry of AllInstrumentsForTrw, in list order, with
        /// duplicates kept; DataRobots must be set first.
        /// </summary>
        public List<string> GetClassCode(bool isTest)
        {
            List<string> ListInstr = new List<string>();
            foreach (var item in _dataRobots.AllInstrumentsForTrw)
            {
                ListInstr.Add(String.Format("{0} {1}", item.ClassCode, item.SecCode));
            }
            return ListInstr;
        }

        /// <summary>
        /// "All" lists every instrument. Otherwise only the first space-separated word is used as
        /// the class code, so "A B" and "A" both list every instrument of class A.
        /// </summary>
        public List<string> GetSymbos(string classCode, bool isTest)
        {
        List<string> ListInstr = new List<string>();
            if (classCode.Equals("All"))
            {
                foreach (var item in _dataRobots.AllInstrumentsForTrw)
                {
                    ListInstr.Add(String.Format("{0} {1}", item.ClassCode, item.SecCode));
                }
            }
            else
            {
                string[] words = classCode.Split(new Char[] { ' ' });
                foreach (var item in _dataRobots.AllInstrumentsForTrw)
                {
                    if (item.ClassCode.Equals(words[0]))
                    {
                        ListInstr.Add(String.Format("{0} {1}", item.ClassCode, item.SecCode));
                    }
                }
            }
            return ListInstr;
        }
    }

    /// <summary>
    /// Типы, которые создает чтение файла роботов (Configurations.settings): типы сборок программы
    /// и ее стратегий (сборки без строгого имени), строки, числа, даты и перечисления, а также
    /// списки, словари, кортежи и Nullable из них. Другой тип, названный в файле, не создается.
    /// </summary>
    public class RobotsSerializationBinder : Newtonsoft.Json.Serialization.DefaultSerializationBinder
    {
        /// <summary>
        /// The type is resolved by the base binder and then checked; a type outside the allowed set
        /// throws JsonSerializationException, which ends the whole read in GetRobot.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            var type = base.BindToType(assemblyName, typeName);
            if (!IsRobotsType(type))
                throw new Newtonsoft.Json.JsonSerializationException($"Тип {typeName} не пишется в файл роботов");
            return type;
        }

        /// <summary>
        /// Arrays are checked by element type, and constructed generics by their definition and
        /// every argument. Types from assemblies without a public key token pass. Signed assemblies
        /// pass only System.Collections.* generic definitions, System Tuple` types,
        /// Nullable&lt;&gt;, primitives, enums, string, decimal, DateTime, TimeSpan and Guid. For
        /// example, List&lt;Dictionary&lt;string,int&gt;&gt; passes: both definitions lie in
        /// System.Collections.Generic, string is listed and int is primitive.
        /// </summary>
        private static bool IsRobotsType(Type type)
        {
            if (type.IsArray)
                return IsRobotsType(type.GetElementType());
            if (type.IsGenericType && !type.IsGenericTypeDefinition)
                return IsRobotsType(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsRobotsType);

            // An assembly without a strong name gives a null or empty token and is accepted here.
            var token = type.Assembly.GetName().GetPublicKeyToken();
            if (token == null || token.Length == 0)
                return true;
            if (type.IsGenericTypeDefinition)
                return type.Namespace.StartsWith("System.Collections.") || type.Namespace == "System" && (type.Name.StartsWith("Tuple`") || type == typeof(Nullable<>));
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                   || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid);
        }
    }
}
