/*
 * Each public method takes a path, reads or writes one kind of settings data, and handles its own
 * exceptions. Loaders return an empty collection, null, or show a message depending on the method.
 * Savers either show a message box or log through LogingShelf, and never rethrow. Each load method
 * has a save partner, and the two must use the same serializer and the same top-level type, or the
 * same field order in the binary pairs. The class holds no state, so calls are independent of each
 * other and of their order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;
using HistoryStorage.Model;
using ModulSolution.Model;
using DralaTec.Model;
using System.Runtime.CompilerServices;
using DralaTec.Model.Portfels;
using DralaTec.ScanerModel;
using BelbeNor;
using BelbeNor.CommonSettings;
using System.Windows;
using DralaTec.Model.ModelsForRobots;
using ModulSolution.View;

namespace ModulSolution.Config
{
    /// <summary>
    /// Reads and writes the workstation's settings files. XML files use DataContractSerializer
    /// (robots and portfolios: XmlSerializer, which their models are written for), and
    /// plain lists use a BinaryWriter format with a count prefix. The XML loaders return an empty
    /// collection when the file is missing and null on any error, so callers must handle both
    /// cases.
    /// </summary>
    public class History
    {
        /// <summary>
        /// NoInlining keeps the JIT from inlining these methods, so each one stays its own frame in
        /// stack traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObservableCollection<StrategyParams> Load(string path)
        {
            // The result is the parsed list, an empty collection when the file does not exist, or
            // null after any error.
            return GetStrategyParams(path);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ObservableCollection<StrategyParams> GetStrategyParams(string path)
        {
            try
            {
                // File.Exists also returns false for an empty or malformed path, which gives the
                // empty collection instead of an exception.
                if (File.Exists(path)) // если файл существует
                {
                    var xDoc = new XmlDocument();
                    // With no resolver, external DTDs and entities in the file are not fetched
                    // while it loads.
                    xDoc.XmlResolver = null;
                    xDoc.Load(path);
                    // The whole file is parsed into memory first. Nodes are then picked from the
                    // root and re-parsed one by one.
                    XmlElement xRoot = xDoc.DocumentElement;
                    // получаем узел по элементу RobotParam
                    var robotParams = new ObservableCollection<StrategyParams>();
                    // Only direct children named RobotParam are read. Each one is deserialized on
                    // its own, so one bad node fails the whole load and the method returns null.
                    if (xRoot != null)
                        foreach (XmlNode xnode in xRoot.SelectNodes("RobotParam"))
                        {
                            // A new serializer and reader are created for each node, and each
                            // reads only that node's OuterXml string.
                            var serializeble = new DataContractSerializer(typeof(StrategyParams));
                            var reader = XmlReader.Create(new StringReader(xnode.OuterXml));
                            var robotparam = (StrategyParams)serializeble.ReadObject(reader);
                            robotParams.Add(robotparam);
                        }
                    return robotParams;
                }
                // A missing file gives an empty collection, so a first run with no saved
                // strategies starts with nothing loaded.
                return new ObservableCollection<StrategyParams>();
            }
            catch (Exception ex)
            {
                // Any failure throws away the items already read. The caller gets null, not a
                // partial list, and the exception is not logged.
                return null;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]

        public List<BaseRobotModel> LoadHistoryTest(string path)
        {
            try
            {
                if (File.Exists(path)) // если файл существует
                {
                    // First tries the whole-file List format that SaveHistoryTest writes.
                    try
                    {
                        using (var r = new StreamReader(path))
                        {
                            // The file is read into a string first. Parsing then works from that
                            // string, and the file is closed when the using block ends.
                            var result = r.ReadToEnd();
                            // XmlSerializer expects the root element it writes for
                            // List<BaseRobotModel>, which is what SaveHistoryTest produces.
                            var serializeble = new XmlSerializer(typeof(List<BaseRobotModel>));
                            var reader = XmlReader.Create(new StringReader(result));
                            return (List<BaseRobotModel>)serializeble.Deserialize(reader);
                        }
                    }
                    catch (Exception ex)
                    {
                        // On failure, the error is shown to the user and loading continues with
                        // the older per-node format below.
                        MessageBox.Show(ex.Message);
                    }
                    // Fallback for files holding a root element whose children are RobotParam
                    // elements, each read as a single BaseRobotModel.
                    var xDoc = new XmlDocument();
                    xDoc.XmlResolver = null;
                    xDoc.Load(path);
                    XmlElement xRoot = xDoc.DocumentElement;
                    // получаем узел по элементу RobotParam
                    var robotParams = new List<BaseRobotModel>();
                    if (xRoot != null)
                        foreach (XmlNode xnode in xRoot.SelectNodes("RobotParam"))
                        {
                            // The XmlRootAttribute lets the serializer accept an element named
                            // RobotParam in place of its default root name for BaseRobotModel.
                            var serializeble = new XmlSerializer(typeof(BaseRobotModel), new XmlRootAttribute("RobotParam"));
                            var reader = XmlReader.Create(new StringReader(xnode.OuterXml));
                            var robotparam = (BaseRobotModel)serializeble.Deserialize(reader);
                            robotParams.Add(robotparam);
                        }
                    // A file whose root has no RobotParam children comes back as an empty list,
                    // after the message from the first attempt has already been shown.
                    return robotParams;
                }
                // A missing file skips both attempts and shows no message.
                return new List<BaseRobotModel>();
            }
            catch (Exception ex)
            {
                // Reached when the fallback parse fails too, for example on malformed XML. The
                // user has then seen the first error but gets null.
                return null;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]

        public List<BaseScanerModel> LoadHistoryScanerTest(string path)
        {
            try
            {
                if (File.Exists(path)) // если файл существует
                {
                    // Same two-step read as LoadHistoryTest: the whole-file list format first,
                    // then the per-node RobotParam format.
                    try
                    {
                        using (var r = new StreamReader(path))
                        {
                            var result = r.ReadToEnd();
                            // DataContractSerializer is used here, unlike LoadHistoryTest's
                            // XmlSerializer, because SaveHistoryTestScaner writes with
                            // DataContractSerializer.
                            var serializeble = new DataContractSerializer(typeof(List<BaseScanerModel>));
                            var reader = XmlReader.Create(new StringReader(result));
                            return (List<BaseScanerModel>)serializeble.ReadObject(reader);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    var xDoc = new XmlDocument();
                    xDoc.XmlResolver = null;
                    xDoc.Load(path);
                    XmlElement xRoot = xDoc.DocumentElement;
                    // получаем узел по элементу RobotParam
                    var robotParams = new List<BaseScanerModel>();
                    if (xRoot != null)
                        foreach (XmlNode xnode in xRoot.SelectNodes("RobotParam"))
                        {
                            // No root name is given, so ReadObject checks each node against
                            // BaseScanerModel's data contract name. A node it does not match
                            // throws, and the method returns null.
                            var serializeble = new DataContractSerializer(typeof(BaseScanerModel));
                            var reader = XmlReader.Create(new StringReader(xnode.OuterXml));
                            var robotparam = (BaseScanerModel)serializeble.ReadObject(reader);
                            robotParams.Add(robotparam);
                        }
                    return robotParams;
                }
                return new List<BaseScanerModel>();
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MainSettingsModel LoadMainSetting(string path)
        {
            // There is no existence check, so a missing file throws and the method returns null,
            // the same as a corrupt file.
            try
            {
                using (var r = new StreamReader(path))
                {
                    var result = r.ReadToEnd();
                    // Matches SaveMainSettingsModel, which writes the same type with
                    // DataContractSerializer.
                    var serializeble = new DataContractSerializer(typeof(MainSettingsModel));
                    var reader = XmlReader.Create(new StringReader(result));
                    return (MainSettingsModel)serializeble.ReadObject(reader);
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObservableCollection<ForeignInstrumentModel> LoadForeignInstruments(string path)
        {
            try
            {
                // FileMode.Open throws when the file is missing. The catch then turns that into an
                // empty collection.
                using (BinaryReader r = new BinaryReader(new FileStream(path, FileMode.Open)))
                {
                    // The format is an Int32 count followed by two strings per item. The read
                    // order must match SaveForeignInstruments exactly.
                    var count = r.ReadInt32();
                    // A negative count skips the loop and gives an empty result. A count larger
                    // than the records that follow makes ReadString hit the end of the stream, and
                    // the catch below then returns an empty collection.
                    var result = new ObservableCollection<ForeignInstrumentModel>();
                    for (int i = 0; i < count; i++)
                    {
                        var symbolDetail = new ForeignInstrumentModel()
                        {
                            ForeignClassName = r.ReadString(),
                            ForeignSecurityName = r.ReadString(),
                        };
                        result.Add(symbolDetail);
                    }
                    // Disposing the BinaryReader also closes the FileStream it wraps.
                    return result;
                }
            }
            catch
            {
                // Every failure, including a missing or truncated file, gives an empty collection
                // and never null, unlike the XML loaders.
                return new ObservableCollection<ForeignInstrumentModel>();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObservableCollection<GlassSettingModel> LoadGlassSetting(string path)
        {
            try
            {
                using (BinaryReader r = new BinaryReader(new FileStream(path, FileMode.Open)))
                {
                    // The format is an Int32 count followed by three strings per item, in the
                    // order SaveGlassSetting writes them.
                    var count = r.ReadInt32();
                    var result = new ObservableCollection<GlassSettingModel>();
                    for (int i = 0; i < count; i++)
                    {
                        // Object initializer assignments run top to bottom, so the three strings
                        // are read in exactly this order.
                        var glassSetting = new GlassSettingModel()
                        {
                            NameRobots = r.ReadString(),
                            ClassNameGlass = r.ReadString(),
                            SecurityNameGlass = r.ReadString(),
                        };
                        result.Add(glassSetting);
                    }
                    return result;
                }
            }
            catch
            {
                // As with foreign instruments, a missing or damaged file yields an empty
                // collection and no message.
                return new ObservableCollection<GlassSettingModel>();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObservableCollection<SymbolDetailModel> LoadSymbolDetailList(string path)
        {
            try
            {
                using (BinaryReader r = new BinaryReader(new FileStream(path, FileMode.Open)))
                {
                    // The field order and types must mirror SaveSymbolDetailsList one for one.
                    // Adding, removing or reordering a field makes older files unreadable, and
                    // those load as an empty list.
                    var count = r.ReadInt32();
                    var result = new ObservableCollection<SymbolDetailModel>();
                    for (int i = 0; i < count; i++)
                    {
                        // The assignments run in the listed order, so each ReadX call takes the
                        // next bytes of the stream. Swapping two lines sends those bytes to the
                        // wrong property even when the types match.
                        var symbolDetail = new SymbolDetailModel()
                        {
                            NameRobots = r.ReadString(),
                            MinSpread = r.ReadDouble(),
                            DecimalPart = r.ReadInt32(),
                            SizePunkt = r.ReadDouble(),
                            EconomicInPunkt = r.ReadDouble(),
                            MinSize = r.ReadInt32(),
                            MaxSize = r.ReadInt32(),
                            SizeStep = r.ReadInt32(),
                            Comment = r.ReadString(),
                            ShoulderCost = r.ReadInt32(),
                            Security = r.ReadString(),
                            Class = r.ReadString(),
                        };
                        result.Add(symbolDetail);
                    }
                    return result;
                }
            }
            catch
            {
                // One bad record makes the whole list empty. Records read before it are discarded.
                return new ObservableCollection<SymbolDetailModel>();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObservableCollection<PortfelRobotModel> LoadPortfels(string path)
        {
            try
            {
                if (File.Exists(path)) // если файл существует
                {
                    using (var r = new StreamReader(path))
                    {
                        var result = r.ReadToEnd();
                        // Uses the same type and serializer as SavePorfelsParams, so a saved file
                        // loads back whole.
                        var serializer = new XmlSerializer(typeof(ObservableCollection<PortfelRobotModel>));
                        var reader = XmlReader.Create(new StringReader(result));
                        return (ObservableCollection<PortfelRobotModel>)serializer.Deserialize(reader);
                    }
                }
                return new ObservableCollection<PortfelRobotModel>();
            }
            catch (Exception ex)
            {
                // Deserialization errors give null, while a missing file gave an empty collection
                // above.
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObservableCollection<PortfelTestRobotlAndScanerModel> LoadPortfelTest(string path)
        {
            try
            {
                if (File.Exists(path)) // если файл существует
                {
                    using (var r = new StreamReader(path))
                    {
                        var result = r.ReadToEnd();
                        // Same type and serializer as SavePorfelTest. SaveForvardTest writes the
                        // same type too, so either file can be read by either loader.
                        var serializeble = new XmlSerializer(typeof(ObservableCollection<PortfelTestRobotlAndScanerModel>));
                        var reader = XmlReader.Create(new StringReader(result));
                        return (ObservableCollection<PortfelTestRobotlAndScanerModel>)serializeble.Deserialize(reader);
                    }
                }
                return new ObservableCollection<PortfelTestRobotlAndScanerModel>();
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObservableCollection<PortfelTestRobotlAndScanerModel> LoadForvardTest(string path)
        {
            try
            {
                if (File.Exists(path)) // если файл существует
                {
                    using (var r = new StreamReader(path))
                    {
                        var result = r.ReadToEnd();
                        // Same code as LoadPortfelTest. Only the file path the caller passes tells
                        // forward tests apart from portfolio tests.
                        var serializeble = new XmlSerializer(typeof(ObservableCollection<PortfelTestRobotlAndScanerModel>));
                        var reader = XmlReader.Create(new StringReader(result));
                        return (ObservableCollection<PortfelTestRobotlAndScanerModel>)serializeble.Deserialize(reader);
                    }
                }
                return new ObservableCollection<PortfelTestRobotlAndScanerModel>();
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObservableCollection<BaseRobotModel> LoadBaseRobotModel(string path, string name)
        {
            try
            {
                // The file name is the folder plus a backslash, then the name, then the
                // Global.TypeFileSetting extension. It must be built the same way as in
                // SaveBaseRobotModel.
                using (var r = new StreamReader(path + @"\" + name + @"." + Global.TypeFileSetting))
                {
                    var result = r.ReadToEnd();
                    // There is no existence check here, so a missing file also ends in the catch
                    // and returns null rather than an empty collection.
                    var serializeble = new XmlSerializer(typeof(ObservableCollection<BaseRobotModel>));
                    var reader = XmlReader.Create(new StringReader(result));
                    var robotParams = (ObservableCollection<BaseRobotModel>)serializeble.Deserialize(reader);
                    // Positions are not saved: each robot rebuilds them from its trades' deals.
                    foreach (var robot in robotParams)
                        robot.Raise_AddTradesOpen(robot.TradeList);
                    // Robots come back with positions rebuilt by Raise_AddTradesOpen. The caller
                    // does not need to repeat that step.
                    return robotParams;
                }
            }
            catch (Exception ex)
            {
                // If Raise_AddTradesOpen throws for any one robot, the whole list is lost and null
                // is returned.
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BaseScanerModel LoadBaseScanerModel(string path, string name)
        {
            try
            {
                // Built with the same name rule as SaveBaseScanerModel.
                using (var r = new StreamReader(path + @"\" + name + @"." + Global.TypeFileSetting))
                {
                    var result = r.ReadToEnd();
                    // Matches SaveBaseScanerModel, which writes a single BaseScanerModel with
                    // DataContractSerializer.
                    var serializeble = new DataContractSerializer(typeof(BaseScanerModel));
                    var reader = XmlReader.Create(new StringReader(result));
                    return (BaseScanerModel)serializeble.ReadObject(reader);
                }
            }
            catch (Exception ex)
            {
                // A missing file, a bad file or a contract mismatch all give null.
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveForeignInstruments(ObservableCollection<ForeignInstrumentModel> symbolDetails, string path)
        {
            try
            {
                // FileMode.Create truncates an existing file. If a write fails partway, the file
                // is left incomplete and the loader will then return an empty list.
                using (var streamWriter = new BinaryWriter(new FileStream(path, FileMode.Create)))
                {
                    // The count is written first so the loader knows how many records follow.
                    streamWriter.Write(symbolDetails.Count);
                    // BinaryWriter writes each string with a length prefix, which is what
                    // ReadString expects when loading.
                    foreach (var symbolDetailModel in symbolDetails)
                    {
                        // As in SaveSymbolDetailsList, a null ForeignClassName or
                        // ForeignSecurityName throws and stops the save.
                        streamWriter.Write(symbolDetailModel.ForeignClassName);
                        streamWriter.Write(symbolDetailModel.ForeignSecurityName);
                    }
                }
            }
            catch (Exception ex)
            {
                // The second argument of MessageBox.Show is the caption, so the exception text
                // appears as the window title and the fixed text as the message.
                MessageBox.Show("Не могу записать файл настроек системы!", ex.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveSymbolDetailsList(ObservableCollection<SymbolDetailModel> symbolDetails, string path)
        {
            try
            {
                // Writing a null string throws. That stops the save, leaves a partial file and
                // shows the message.
                using (var streamWriter = new BinaryWriter(new FileStream(path, FileMode.Create)))
                {
                    // The field order and types here define the file format that
                    // LoadSymbolDetailList depends on.
                    streamWriter.Write(symbolDetails.Count);
                    foreach (var symbolDetailModel in symbolDetails)
                    {
                        streamWriter.Write(symbolDetailModel.NameRobots);
                        streamWriter.Write(symbolDetailModel.MinSpread);
                        // DecimalPart is written with the Int32 overload because of its type. If
                        // the property type changes, a different Write overload is picked and the
                        // loader's ReadInt32 no longer lines up.
                        streamWriter.Write(symbolDetailModel.DecimalPart);
                        streamWriter.Write(symbolDetailModel.SizePunkt);
                        streamWriter.Write(symbolDetailModel.EconomicInPunkt);
                        streamWriter.Write(symbolDetailModel.MinSize);
                        streamWriter.Write(symbolDetailModel.MaxSize);
                        streamWriter.Write(symbolDetailModel.SizeStep);
                        streamWriter.Write(symbolDetailModel.Comment);
                        // ShoulderCost is also an Int32 write, matching the ReadInt32 in
                        // LoadSymbolDetailList.
                        streamWriter.Write(symbolDetailModel.ShoulderCost);
                        streamWriter.Write(symbolDetailModel.Security);
                        streamWriter.Write(symbolDetailModel.Class);
                    }
                }
            }
            catch (Exception ex)
            {
                // As in SaveForeignInstruments, the exception text is the caption and the fixed
                // text is the message.
                MessageBox.Show("Не могу записать список бумаг!", ex.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveGlassSetting(ObservableCollection<GlassSettingModel> glassSetting, string path)
        {
            try
            {
                using (var streamWriter = new BinaryWriter(new FileStream(path, FileMode.Create)))
                {
                    // The count comes first so LoadGlassSetting knows how many three-string
                    // records to read.
                    streamWriter.Write(glassSetting.Count);
                    foreach (var symbolDetailModel in glassSetting)
                    {
                        // A null NameRobots, ClassNameGlass or SecurityNameGlass throws here and
                        // leaves a file cut short after the count.
                        streamWriter.Write(symbolDetailModel.NameRobots);
                        streamWriter.Write(symbolDetailModel.ClassNameGlass);
                        streamWriter.Write(symbolDetailModel.SecurityNameGlass);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Не могу записать настройки стаканов!", ex.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Save(ObservableCollection<StrategyParams> stratParams, string path)
        {
            // Save is a public wrapper. Errors are only logged, so the caller cannot tell whether
            // the file was written.
            SetStrategyParams(stratParams, path);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetStrategyParams(IEnumerable<StrategyParams> dataRobots, string path)
        {
            try
            {
                // Items are wrapped in a Root element. GetStrategyParams reads back only children
                // named RobotParam, so items are found only if the StrategyParams contract's root
                // name is RobotParam.
                using (var writer = XmlWriter.Create(path, null))
                {
                    // The loader does not check the root name. GetStrategyParams takes RobotParam
                    // children of whatever root element it finds.
                    writer.WriteStartElement("Root");
                    // One serializer is reused, and each item is written as a sibling element
                    // under Root.
                    var serializeble = new DataContractSerializer(typeof(StrategyParams));
                    foreach (StrategyParams t in dataRobots)
                        serializeble.WriteObject(writer, t);
                    // Disposing the writer at the end of the using block flushes the file. An
                    // exception before this point leaves Root unclosed, and GetStrategyParams then
                    // fails to parse the file and returns null.
                    writer.WriteEndElement();
                }
            }
            catch (Exception ex)
            {
                // The failure is logged through LogingShelf and not shown. Callers see no error.
                LogingShelf.CreateLogInformation("Не могу записать параметры стратегий " + path, true, ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SavePorfelsParams(ObservableCollection<PortfelRobotModel> portfels, string path)
        {
            try
            {
                // The whole collection is written as a single object, which is the shape
                // LoadPortfels reads back.
                using (var writer = XmlWriter.Create(path, null))
                {
                    // Uses the same type and serializer as LoadPortfels.
                    var serializer = new XmlSerializer(typeof(ObservableCollection<PortfelRobotModel>));
                    serializer.Serialize(writer, portfels);
                }
            }
            catch (Exception ex)
            {
                LogingShelf.CreateLogInformation("Не могу записать портфели " + path, true, ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SavePorfelTest(ObservableCollection<PortfelTestRobotlAndScanerModel> portfels, string path)
        {
            try
            {
                using (var writer = XmlWriter.Create(path, null))
                {
                    // Same type as LoadPortfelTest reads. Passing null settings to
                    // XmlWriter.Create uses the default writer settings.
                    var serializeble = new XmlSerializer(typeof(ObservableCollection<PortfelTestRobotlAndScanerModel>));
                    serializeble.Serialize(writer, portfels);
                }
            }
            catch (Exception ex)
            {
                LogingShelf.CreateLogInformation("Не могу записать тест портфелей " + path, true, ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveForvardTest(ObservableCollection<PortfelTestRobotlAndScanerModel> portfels, string path)
        {
            try
            {
                using (var writer = XmlWriter.Create(path, null))
                {
                    // Same code as SavePorfelTest. Only the path and the log text differ.
                    var serializeble = new XmlSerializer(typeof(ObservableCollection<PortfelTestRobotlAndScanerModel>));
                    serializeble.Serialize(writer, portfels);
                }
            }
            catch (Exception ex)
            {
                LogingShelf.CreateLogInformation("Не могу записать форвардный тест " + path, true, ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveMainSettingsModel(MainSettingsModel mainSettingsModel, string path)
        {
            try
            {
                using (var writer = XmlWriter.Create(path, null))
                {
                    // DataContractSerializer, matching LoadMainSetting. XmlSerializer here would
                    // write a format that LoadMainSetting cannot read.
                    var serializeble = new DataContractSerializer(typeof(MainSettingsModel));
                    serializeble.WriteObject(writer, mainSettingsModel);
                }
            }
            catch (Exception ex)
            {
                LogingShelf.CreateLogInformation("Не могу записать файл настроек " + path, true, ex);
            }
        }

        /// <summary>
        /// Папки списка стратегий со стратегиями (XmlSerializer, как роботы и портфели)
        /// </summary>
        public void SaveStratetgyFolders(ObservableCollection<StratetgyListFolder> folders, string path)
        {
            try
            {
                // The folders are written as one document, which LoadStratetgyFolders reads back
                // with the same serializer and type.
                using (var writer = XmlWriter.Create(path, null))
                    new XmlSerializer(typeof(ObservableCollection<StratetgyListFolder>)).Serialize(writer, folders);
            }
            catch (Exception ex)
            {
                LogingShelf.CreateLogInformation("Не могу записать список стратегий " + path, true, ex);
            }
        }

        /// <summary>
        /// Список стратегий из файла; нет файла или он не читается - пустой список
        /// </summary>
        public ObservableCollection<StratetgyListFolder> LoadStratetgyFolders(string path)
        {
            try
            {
                // Here XmlReader reads straight from the file, with no string copy first as in the
                // other XML loaders.
                if (File.Exists(path))
                    using (var reader = XmlReader.Create(path))
                        return (ObservableCollection<StratetgyListFolder>)new XmlSerializer(typeof(ObservableCollection<StratetgyListFolder>)).Deserialize(reader);
            }
            catch (Exception ex)
            {
                // Read errors are logged, and execution falls through to an empty collection.
                // Unlike most XML loaders here, this one never returns null.
                LogingShelf.CreateLogInformation("Не могу прочитать список стратегий " + path, false, ex);
            }
            // Also reached when the file does not exist.
            return new ObservableCollection<StratetgyListFolder>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveBaseRobotModel(ObservableCollection<BaseRobotModel> stratParams, string path, string name)
        {
            try
            {
                // Uses the same path rule as LoadBaseRobotModel so the pair round-trip.
                using (var writer = XmlWriter.Create(path + @"\" + name + @"." + Global.TypeFileSetting, null))
                {
                    // The whole collection is one XmlSerializer document, the same type
                    // LoadBaseRobotModel deserializes.
                    var serializeble = new XmlSerializer(typeof(ObservableCollection<BaseRobotModel>));
                    serializeble.Serialize(writer, stratParams);
                }
            }
            catch (Exception ex)
            {
                // Shown rather than thrown: the program's and the modules' saves at exit do not
                // catch it.
                ShowSaveError(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowSaveError(Exception ex)
        {
            // The message includes the exception text, and the method returns normally afterwards.
            MessageBox.Show("Не удается сохранить роботов: " + ex.Message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveBaseScanerModel(BaseScanerModel stratParams, string path, string name)
        {
            try
            {
                // Same path rule as LoadBaseScanerModel, so a saved scanner is found again under
                // the same folder and name.
                using (var writer = XmlWriter.Create(path + @"\" + name + @"." + Global.TypeFileSetting, null))
                {
                    // DataContractSerializer, matching LoadBaseScanerModel.
                    var serializeble = new DataContractSerializer(typeof(BaseScanerModel));
                    serializeble.WriteObject(writer, stratParams);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged through LogingShelf rather than shown to the user.
                LogingShelf.CreateLogInformation("Не могу записать сканер " + path, true, ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveHistoryTest(List<BaseRobotModel> stratParams, string path)
        {
            try
            {
                // Writes the whole-list format that LoadHistoryTest tries first.
                using (var writer = XmlWriter.Create(path, null))
                {
                    // XmlSerializer on List<BaseRobotModel> writes its default list root, which
                    // the first attempt in LoadHistoryTest expects.
                    var serializeble = new XmlSerializer(typeof(List<BaseRobotModel>));
                    serializeble.Serialize(writer, stratParams);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveHistoryTestScaner(List<BaseScanerModel> stratParams, string path)
        {
            try
            {
                // Writes the whole-list format that LoadHistoryScanerTest tries first.
                using (var writer = XmlWriter.Create(path, null))
                {
                    // DataContractSerializer on List<BaseScanerModel> matches the first read in
                    // LoadHistoryScanerTest.
                    var serializeble = new DataContractSerializer(typeof(List<BaseScanerModel>));
                    serializeble.WriteObject(writer, stratParams);
                }
            }
            catch (Exception ex)
            {
                // The message shows only the exception text, and the caller is not told that the
                // save failed.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
