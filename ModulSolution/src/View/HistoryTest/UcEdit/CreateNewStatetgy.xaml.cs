/*
 * A WPF window that creates a new strategy script under two parallel trees: a main tree and a
 * scanner tree, both loaded from DataRobots in the constructor. On save it finds the BaseScripts
 * folder in both trees and builds one StratetgyItem with a save path for each tree. It adds a
 * folder node to each tree, registers tree entries and saves both trees, then writes skeleton .cs
 * and .xaml files to disk. Selecting a strategy in the tree fills the description, save-location
 * and type controls, and remembers it in _baseStatetgyItem. Clicking a tree item proposes a copy
 * name for the new strategy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using DevExpress.Utils.CodedUISupport;
using ModulSolution.Model;
using ModulSolution.Properties;
using Ionic.Zip;
using Label = System.Windows.Controls.Label;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;

namespace ModulSolution.View.HistoryTest.UcEdit
{
    public partial class CreateNewStatetgy : Window
    {
        /// <summary>
        /// Source of both strategy trees, of the script save locations and of the loaded strategies
        /// list; set once in the constructor.
        /// </summary>
        private DataRobots _dataRobots;
        /// <summary>
        /// Main strategy tree, the only tree bound to TrvFoldersStrategy; BtnSave searches it for
        /// the BaseScripts folder and the target subfolder.
        /// </summary>
        private ObservableCollection<StratetgyListFolder> list;
        /// <summary>
        /// Scanner tree, loaded alongside the main one but not displayed; BtnSave searches it for
        /// the matching BaseScripts and target folders.
        /// </summary>
        private ObservableCollection<StratetgyListFolder> _listScaner;
        /// <summary>
        /// Main-tree save paths that BtnSave refuses to write into.
        /// </summary>
        private List<string> listSave;
        /// <summary>
        /// Scanner save paths that BtnSave refuses to write into, checked together with listSave.
        /// </summary>
        private List<string> _listSaveScaner;
        /// <summary>
        /// Strategy picked in the tree, set by the tree selection handler;
        /// CopyScriptFromAnotherStratetgy reads its script and resets it to null afterwards.
        /// </summary>
        private StratetgyItem _baseStatetgyItem;
       
        public CreateNewStatetgy(DataRobots dataRobots)
        {
            // Any failure while loading either tree is shown in a message box, and the window is
            // still built; fields assigned after the failing step stay null.
            try
            {
                InitializeComponent();
                _dataRobots = dataRobots;
                list = _dataRobots.GetTreeStaretgies();
                _listScaner = _dataRobots.GetTreeStaretgiesScaney();
                TrvFoldersStrategy.ItemsSource = list;
                listSave = new List<string>();
                _listSaveScaner = new List<string>();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            } 
        }

        private string GetTranslit(string text)
        {
            try
            {
                // Row 0 holds 33 lowercase Cyrillic letters, and row 1 holds their Latin spellings
                // at the same index; two letters map to an empty string and are therefore removed.
                string[,] trans = new[,]
                {
                    {
                        "а", "б", "в", "г", "д", "е", "ё", "ж", "з", "и", "й", "к", "л", "м", "н", "о", "п",
                        "р", "с", "т", "у", "ф", "х", "ц", "ч", "ш", "щ", "ь", "ы", "ъ", "э", "ю", "я"
                    },
                    {
                        "a", "b", "v", "g", "d", "e", "e", "zh", "z", "i", "j", "k",
                        "l", "m", "n", "o", "p", "r", "s", "t", "u", "f", "h", "tz", "ch", "sh", "csh", "", "y", "",
                        "eh", "yu", "ya"
                    }
                };

                // The input is lowercased before replacing, so the result is all lowercase, e.g.
                // "Щука" becomes "щука" and then "cshuka".
                text = text.ToLower();

                // The bound 32 is inclusive, so it covers all 33 columns of the table.
                // Replacements produce only Latin text, so a later pass never re-matches an
                // earlier output.
                for (int i = 0; i <= 32; i++)
                {
                    text = text.Replace(trans[0, i], trans[1, i]);
                    text = text.Replace(trans[0, i].ToUpper(), trans[1, i].ToUpper());
                }
                return text;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            return null;
        }
        /// <summary>
        /// Validates the name, resolves both BaseScripts folders and save paths, and refuses
        /// duplicates. It then adds nodes to both trees, registers and writes the scripts, and
        /// finally loads the strategies into tabs.
        /// </summary>
        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The title becomes a file name and the class name inside the generated code, so
                // an empty or whitespace title stops here.
                if (string.IsNullOrWhiteSpace(TxbxStratetgy.Text))
                {
                    MessageBox.Show("Заполните поле названия стратегии!");
                    return;
                }
                StratetgyItem baseScriptStretatgyItem = null;
                // BaseScripts is the fixed parent for every new strategy; both trees must have it,
                // or nothing is created.
                StratetgyListFolder parentItem = list.FirstOrDefault(i => i.IndexFolder == (int) FolderCreate.BaseScripts);
                StratetgyListFolder parentItemScaner = _listScaner.FirstOrDefault(i => i.IndexFolder == (int)FolderCreate.BaseScripts);
                if (parentItem == null || parentItemScaner==null)
                {
                    MessageBox.Show("Не удолось найти директория сохранения скриптов.");
                    return;
                }
                // Each path comes from the save location whose Title matches the combo box
                // selection and whose IndexFolder matches the tree's folder. If no location
                // matches, .Value throws and the outer catch shows the message.
                StratetgyItem item=new StratetgyItem()
                {
                    ParentItem = parentItem,
                    ParentItemScaner = parentItemScaner,
                    Title = TxbxStratetgy.Text,
                    Path =_dataRobots.GetPachScriptSave().FirstOrDefault(i=>i.Title==CmbxPathSave.SelectedItem.ToString()&&i.IndexFolder==parentItem.IndexFolder).Value,
                    PathScaner = _dataRobots.GetPachScriptSave().FirstOrDefault(i => i.Title == CmbxPathSave.SelectedItem.ToString() && i.IndexFolder == parentItemScaner.IndexFolder).Value,
                    StratetgyType = (StratetgyType) Convert.ToInt32(CmbxType.SelectedItem) - 1,
                };
                // Rejects the save if either resolved path is in the refused lists; nothing has
                // been changed yet at this point.
                if (listSave.Contains(item.Path) || _listSaveScaner.Contains(item.PathScaner))
                {
                    MessageBox.Show("Директория с сохранением скриптов выбрана не верно. Выберете другую.");
                    return;
                }
                // Node for the main tree, pointing at the main save path; IsScanerEts false marks
                // it as the non-scanner copy.
                StratetgyListFolder folder = new StratetgyListFolder()
                {
                    Title = item.Title,
                    Stratetgy = item,
                    Path = item.Path,
                    StratetgyType = item.StratetgyType,
                    IsScanerEts = false
                };
              
                // Node for the scanner tree, sharing the same StratetgyItem but using PathScaner
                // and IsScanerEts true.
                StratetgyListFolder folderScaner = new StratetgyListFolder()
                {
                    Title = item.Title,
                    Stratetgy = item,
                    Path = item.PathScaner,
                    StratetgyType = item.StratetgyType,
                    IsScanerEts = true
                };
              
                // The target folder is the child of the main BaseScripts folder whose title equals
                // item.Stratetgy's string form; in the scanner tree it is looked up at the top
                // level instead. If either is missing, the method returns without a message.
                StratetgyListFolder folder1 = list.FirstOrDefault(i => i.Title == parentItem.Title)?.ListStratetgy.FirstOrDefault(i => i.Title == item.Stratetgy.ToString());
                StratetgyListFolder folder1Scaner = _listScaner.FirstOrDefault(i => i.Title == item.Stratetgy.ToString());
                if (folder1 == null || folder1Scaner == null) return;
                // Open scripts appear in the main window list as "Title   [Path]" with three
                // spaces, so the same title at the same path counts as already open.
                if (((MainWindow)System.Windows.Application.Current.MainWindow).LisBoxStratetgy.Items.Contains($"{item.Title}   [{item.Path}]"))
                {
                    MessageBox.Show("Невозможно создать новый, т.к уже существует скрипт с таким именем по указанному пути! \nРекомендации: выгрузите текущие изменении в скрипте и закройте его."); return;
                }
                // Tree nodes are added before any file is written, so they stay in the trees even
                // if a later step returns an error.
                folder1.AddStratetgy(folder);
                folder1Scaner.AddStratetgy(folderScaner);

                // Runs in order: main tree entry, main files, scanner tree entry, scanner files.
                // Each returns null on success, and null concatenates as an empty string. For
                // example, all nulls give "", while a failed write gives just its exception
                // message.
                string result = SetAttributesStratetgy(item)+CreateBaseScript(item, item.Title)+SetAttributesScaner(item) +  CreateBaseScriptScaner(item, item.Title);
                if (!string.IsNullOrEmpty(result))
                {
                    MessageBox.Show("Произошла ошибка! \nИнформация об ошибке: \n" + result);
                    return;
                }
                MessageBox.Show("Стратетгия успешно сохранена!");
                // Only reached when every step returned null.
                SetStratetgyItem(folder.Stratetgy);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
               
            }
        }
        /// <summary>
        /// Repeats the open-script check, then builds a tab for every strategy in
        /// _dataRobots.stratetgies, not only the new one.
        /// </summary>
        private void SetStratetgyItem(StratetgyItem stratetgyItem)
        {
            try
            {
                string info = $"{stratetgyItem.Title}   [{stratetgyItem.Path}]";
                if (((MainWindow)System.Windows.Application.Current.MainWindow).LisBoxStratetgy.Items.Contains(info))
                {
                    MessageBox.Show("Невозможно создать новый, т.к уже существует скрипт с таким именем по указанному пути! \nРекомендации: выгрузите текущие изменении в скрипте и закройте его."); return;
                }
                // For each strategy, the tab header shows the title, the tooltips show the path
                // and the description, and Tag keeps the item for later lookups.
                foreach (StratetgyItem item in _dataRobots.stratetgies)                    
                {
                    TabItem tabStratetgy = new TabItem();
                    tabStratetgy.Style = (Style)FindResource("TabItemHeaderRight");
                    Label lblHeader = new Label();
                    lblHeader.Content = item.Title;
                    lblHeader.ToolTip = item.Path;
                    tabStratetgy.Header = lblHeader;
                    tabStratetgy.ToolTip = item.Description;
                    tabStratetgy.Tag = item;
                    tabStratetgy.Background = new SolidColorBrush(Color.FromRgb(240, 245, 250));
                    // The main XAML is read from Path + Title + ".xaml", the name CreateBaseScript
                    // writes it under.
                    var xamlStratItem = File.ReadAllText(item.Path + item.Title + @".xaml");
                    MemoryStream memoryStreamXmalLogic=new MemoryStream(Encoding.UTF8.GetBytes(xamlStratItem));
                    memoryStreamXmalLogic.Flush();
                    // The text is re-encoded as UTF-8 into a stream, which is what
                    // ParsStrXamlOnLines takes.
                    ParsStrXamlOnLines parsStrXamlOnLinesszLogic = new ParsStrXamlOnLines(memoryStreamXmalLogic);
                    item.SetTabItemAtribute(tabStratetgy, true,16, parsStrXamlOnLinesszLogic);

                    // The scanner XAML comes from PathScaner with the "_Scaney.xaml" suffix. It is
                    // applied to the same tab after the main one, with the same flag and size
                    // arguments.
                    var xamlStratItemScaner = File.ReadAllText(item.PathScaner + item.Title + @"_Scaney.xaml");
                    MemoryStream memoryStreamXmalLogicScaner = new MemoryStream(Encoding.UTF8.GetBytes(xamlStratItemScaner));
                    memoryStreamXmalLogicScaner.Flush();
                    ParsStrXamlOnLines parsStrXamlOnLineszScaner = new ParsStrXamlOnLines(memoryStreamXmalLogicScaner);
                    item.SetTabItemAtribute(tabStratetgy, true, 16, parsStrXamlOnLineszScaner);
                }
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Writes five skeleton files for nameScript. The Script class goes to Path, and the
        /// scanner window, its logic partial and a XAML file go to PathScaner, with one more XAML
        /// file in Path. It returns null on success or the exception message on the first failed
        /// write, leaving earlier files in place.
        /// </summary>
        private string CreateBaseScript(StratetgyItem item,string nameScript)
        {
            try
            {
                // Template of the Script class with Start and Stop. Doubled quotes inside this
                // verbatim string become single quotes in the written code.
                string cs = @"using DevExpress.Charts;
using DevExpress.Xpf;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.VisualElements;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Adapter;
using DevExpress.Xpf.RichEdit.Model;
using ModulSolution.Model;
using ModulSolution.Properties;
using ModulSolution.View.HistoryTest;
using ModulSolution.View.HistoryTest.UcEdit;
using ModulSolution.View.HistoryTest.UcAnaliz;
using ModulSolution.View.HistoryTest.UcControl;
using ModulSolution.View.HistoryTest.UcGammaControl;
using ModulSolution.View.HistoryTest.UcInput;
using ModulSolution.View.HistoryTest.UcParameter;
using ModulSolution.View.HistoryTest.UcSecurityAnaliz;
using ModulSolution.View.HistoryTest.UI;
using ModulSolution.ViewModel;
using ModulSolution.ViewModel.HistoryTest;
using ModulSolution.ViewModel.HistoryTest.UcAnaliz;
using ModulSolution.ViewModel.HistoryTest.UcAnaliz.Model;
using ModulSolution.ViewModel.HistoryTest.UcControl;
using ModulSolution.ViewModel.HistoryTest.UcGammaControl;
using ModulSolution.ViewModel.HistoryTest.UcInput;
using ModulSolution.ViewModel.HistoryTest.UcParameter;
using ModulSolution.ViewModel.HistoryTest.UcSecurityAnaliz;
using BelbeNor;
using System.Text;

namespace ModulSolution.View.HistoryTest.UcEdit
{
    using DralaTec;
    using DralaTec.Models;
    public class Script
    {
        #region Поля
        dynamic window = null;
        #endregion
        #region Методы
        public bool Start(ref object x,ref object y)
        {
            try
            {
	                x = new object();
	                y = new object();
            }
            catch(Exception e)
            {
               ErrorMsg(""Ошибка : "" + e.Message);
                return false;
            }
            return true;
        }
        public void Stop()
        {
           
        }
        #endregion
    }
}
";

                // Window partial class named nameScript that forwards Start and Stop to a Script
                // instance. nameScript is spliced in as a class name, so it must be a valid C#
                // identifier.
                string cb = @"using ModulSolution.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ModulSolution.View.HistoryTest.UcEdit
{
    public partial class " + nameScript + @": Window
    {
        Script src = new Script();
        #region Методы
        public " + nameScript + @"()
        {
            InitializeComponent();
        }
        #endregion
        #region Обработчики событий
        public bool Start(ref object x, ref object y)
        {
                return src.Start(ref x, ref y);
        }
        public void Stop()
        {
            src.Stop();
        }
        #endregion
    }
}
";
                string cp = @"using ModulSolution.Model;
using ModulSolution.View.HistoryTest;
using ModulSolution.View.HistoryTest.UC;
using ModulSolution.View.HistoryTest.UcAnaliz;
using ModulSolution.View.HistoryTest.UcControl;
using ModulSolution.View.HistoryTest.UcEdit;
using ModulSolution.View.HistoryTest.UcGammaControl;
using ModulSolution.View.HistoryTest.UcInput;
using ModulSolution.View.HistoryTest.UcParameter;
using ModulSolution.View.HistoryTest.UcSecurityAnaliz;
using ModulSolution.View.HistoryTest.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using DralaTec;
using DralaTec.Models;
using DralaTec.ViewModels;

namespace ModulSolution.View.HistoryTest.UcEdit
{
    public partial class " + nameScript + @": Window
    {
        #region Поля
        #endregion
        #region Методы
        public " + nameScript + @"()
        {
            InitializeComponent();
        }
        #endregion
        #region Обработчики событий
        #endregion
    }
}
";
                // Minimal XAML whose x:Class names the generated window; the title sits inside
                // quotes here, which is why quote characters are blocked in the name box.
                string cx = @"<Window x:Class=""ModulSolution.View.HistoryTest.UcEdit." + nameScript + @"""
       xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
        xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
    <Grid>
    </Grid>
</Window>
";
                // StreamWriter overwrites an existing file of the same name, so re-creating a
                // strategy replaces its files.
                StreamWriter swCs=new StreamWriter(item.Path + nameScript + ".cs");
                swCs.Write(cs);
                swCs.Close();
                
                StreamWriter swCb = new StreamWriter(item.PathScaner + nameScript + @"_Scaney.cs");
                swCb.Write(cb);
                swCb.Close();

                StreamWriter swCp = new StreamWriter(item.PathScaner + nameScript + @"Logic.cs");
                swCp.Write(cp);
                swCp.Close();
                
                StreamWriter swCx = new StreamWriter(item.Path + nameScript + @".xaml");
                swCx.Write(cx);
                swCx.Close();

                // The scanner XAML reuses cx, so its x:Class is nameScript without the _Scaney
                // suffix.
                StreamWriter swCxb = new StreamWriter(item.PathScaner + nameScript + @"_Scaney.xaml");
                swCxb.Write(cx);
                swCxb.Close();
               
                return null;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Writes the scanner variant of the Script class to both name.cs and name_Scaney.cs under
        /// PathScaner, and the empty window to nameLogic.cs. Called after CreateBaseScript, it
        /// replaces the _Scaney.cs and Logic.cs that method wrote there.
        /// </summary>
        private string CreateBaseScriptScaner(StratetgyItem item, string nameScript)
        {
            try
            {
                // Scanner Script template with a virtual Start that posts a message; doubled
                // quotes become single quotes in the output.
                string cb = @"using ModulSolution.View.HistoryTest.UcEdit;
using ModulSolution.View.HistoryTest.UcAnaliz;
using ModulSolution.View.HistoryTest.UcControl;
using ModulSolution.View.HistoryTest.UcGammaControl;
using ModulSolution.View.HistoryTest.UcInput;
using ModulSolution.View.HistoryTest.UcSecurityAnaliz;
using ModulSolution.Model;
using System;
using System.Windows;
using System.Collections.Generic;
namespace ModulSolution.View.HistoryTest.UcEdit
{
    using DralaTec;
    using DralaTec.Models;
    public class Script
    {
        #region Поля
        dynamic window = null;
        #endregion
        #region Методы
        public virtual bool Start(ref object x,ref object y)
        {
            try
            {

                Message(""base script!"",MessageType.error);
            }
            catch(Exception e)
            {
               ErrorMsg(""Ошибка : "" + e.Message);
              return false;
            }
            return true;
        }
        public void Stop()
        {
        }
        #endregion
    }
}
";

                string cp = @"using ModulSolution.View.HistoryTest;
using ModulSolution.View.HistoryTest.UC;
using ModulSolution.View.HistoryTest.UcAnaliz;
using ModulSolution.View.HistoryTest.UcControl;
using ModulSolution.View.HistoryTest.UcEdit;
using ModulSolution.View.HistoryTest.UcGammaControl;
using ModulSolution.View.HistoryTest.UcInput;
using ModulSolution.View.HistoryTest.UcParameter;
using ModulSolution.View.HistoryTest.UcSecurityAnaliz;
using ModulSolution.View.HistoryTest.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using DralaTec;
using DralaTec.Models;
using DralaTec.ViewModels;

namespace ModulSolution.View.HistoryTest.UcEdit
{
    public partial class " + nameScript + @": Window
    {
        #region Поля
        #endregion
        #region Методы
        public " + nameScript + @"()
        {
            InitializeComponent();
        }
        #endregion
        #region Обработчики событий
        #endregion
    }
}
";

                StreamWriter swCs = new StreamWriter(item.PathScaner + nameScript + ".cs");
                swCs.Write(cb);
                swCs.Close();

                StreamWriter swCb = new StreamWriter(item.PathScaner + nameScript + @"_Scaney.cs");
                swCb.Write(cb);
                swCb.Close();

                StreamWriter swCp = new StreamWriter(item.PathScaner + nameScript + @"Logic.cs");
                swCp.Write(cp);
                swCp.Close();

                return null;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Registers the item under its main parent and then saves the main tree. A helper error is
        /// shown here and null is returned, so BtnSave's combined result does not include it.
        /// </summary>
        private string SetAttributesStratetgy(StratetgyItem item)
        {
            try
            {
                // The helper returns null on success or an error text otherwise.
                string result = VisualAndLogicTreeHelper.SetStratetgyInTree(item, item.ParentItem,
                    item.StratetgyType);
                if (result != null)
                {
                    MessageBox.Show("Произошла ошибка! \nИнформация об ошибке: \n" + result);
                    return null;
                }
                _dataRobots.SaveAndDownDateTreeStratetgy();
                return null;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Registers a separate scanner entry titled Title + "_Scaney" with a new Guid and a folder
        /// index from StratetgyItem.GetIndexFolder(), then saves the scanner tree. It reports
        /// errors in the same way as SetAttributesStratetgy.
        /// </summary>
        private string SetAttributesScaner(StratetgyItem item)
        {
            try
            {
                string result = VisualAndLogicTreeHelper.SetStratetgyInTree(new StratetgyItem()
                {
                    ParentItem = item.ParentItemScaner,
                    Title = item.Title + @"_Scaney",
                    Description = item.Description,
                    Author = item.Author,
                    Id = Guid.NewGuid(),
                    IndexFolder = StratetgyItem.GetIndexFolder(),
                    StratetgyType = item.StratetgyType,
                    Path = item.PathScaner


                }, item.ParentItemScaner,
                    item.StratetgyType);
                if (result != null)
                {
                    MessageBox.Show("Произошла ошибка! \nИнформация об ошибке: \n" + result);
                    return null;
                }
                _dataRobots.SaveAndDownDateTreeStratetgyScaner();
                return null;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Copies the selected base strategy's script under a new transliterated name. It needs
        /// _baseStatetgyItem set by a tree selection, and generates the skeleton in the base
        /// strategy's own locations before replacing the .cs body.
        /// </summary>
        private string CopyScriptFromAnotherStratetgy()
        {
            try
            {
                string result;
                // With one argument Path.Combine returns the string unchanged, so Path must
                // already end with a separator.
                string filePath = System.IO.Path.Combine(_baseStatetgyItem.Path + _baseStatetgyItem.Title + ".cs");
                if (!File.Exists(filePath))
                {
                    throw new Exception($"Скрипт стратегии по указанному пути не найден! \nПуть:{filePath}");
                }
                // Code page 1251 (Windows Cyrillic) is used for both reading here and writing
                // below, so the copied text keeps its bytes.
                var baseScriptText = File.ReadAllText(filePath, Encoding.GetEncoding(1251));

                // Creates all five skeleton files first; the main .cs is then overwritten with the
                // base script text.
                result = CreateBaseScript(_baseStatetgyItem, MainWindow.GetTranslIt(TxbxStratetgy.Text));
                if (result != null)
                {
                    return result;
                }
                string fileCsNewStratetgy = System.IO.Path.Combine(_baseStatetgyItem.Path +
                                                                   MainWindow.GetTranslIt(TxbxStratetgy.Text) + ".cs");

                File.WriteAllText(fileCsNewStratetgy, baseScriptText, Encoding.GetEncoding(1251));
                // Cleared so that a second copy needs a fresh tree selection.
                _baseStatetgyItem=null;
                return null;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                
            }
        }
        private void ChbxCreateObBaseStrategy_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The tree is usable only while copying from a base strategy is checked, and its
                // column is shown at 250 px with the window widened from 350 to 600.
                TrvFoldersStrategy.IsEnabled = ChbxCreateObBaseStrategy.IsChecked == true;
                if (ChbxCreateObBaseStrategy.IsChecked == true)
                {
                    CldfListStratetgy.Width = new GridLength(250);
                    WinCreate.Width = 600;
                }
                else
                {
                    CldfListStratetgy.Width = new GridLength(0);
                    WinCreate.Width = 350;
                }
            }
            catch (Exception ex)
            {
               MessageBox.Show(ex.Message);
            }
        }
        private void TxbxScript_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                string myString;
                KeyConverter keyConverter = new KeyConverter();
                myString = keyConverter.ConvertToString(e.Key);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
               
            }
        }

        private void TxbxScript_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            { }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// ConvertToString gives the key's name, and only its first character is compared, e.g.
        /// Key.A gives "A", which is not in the list.
        /// </summary>
        private void TxbxStratetgy_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                string myString;
                KeyConverter keyConverter = new KeyConverter();
                myString = keyConverter.ConvertToString(e.Key);
                char symbol = myString[0];
                if (symbol == '"'
                || symbol == '{'
                || symbol == '}'
                || symbol == '<'
                || symbol == '>'
                || symbol == '/'
                || symbol == '\\'
                || symbol == '|'
                || symbol == ':'
                || symbol == '؟'
                || symbol == '*'
                || symbol == '.'
        )
                {
                    // Marking the event handled stops the key from reaching the text box.
                    e.Handled = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                
            }
        }

        /// <summary>
        /// Blocks typed characters that are unsafe in the name: it is used in file names, as a
        /// generated class name and inside the quoted x:Class attribute. An empty e.Text makes the
        /// index throw, which is shown by the catch.
        /// </summary>
        private void TxbxStratetgy_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                char symbol = e.Text[0];
                if (symbol == '"'
                  || symbol == '{'
                  || symbol == '}'
                  || symbol == '<'
                  || symbol == '>'
                  || symbol == '/'
                  || symbol == '\\'
                  || symbol == '|'
                  || symbol == ':'
                  || symbol == '؟'
                  || symbol == '*'
                  || symbol == '.'
                   )

                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
               
            }
        }

        /// <summary>
        /// Only nodes that carry a strategy are accepted; selecting a plain folder leaves every
        /// control and _baseStatetgyItem unchanged.
        /// </summary>
        private void TrvStratetgies_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                StratetgyListFolder st = TrvFoldersStrategy.SelectedItem as StratetgyListFolder;
                if (st != null && st.Stratetgy != null) _baseStatetgyItem = st.Stratetgy; else return;
                
                // The description box is rebuilt as a heading paragraph followed by the strategy's
                // description.
                RcbxDescription.Document.Blocks.Clear();
                RcbxDescription.Document.Blocks.Add(new Paragraph(new Run($"Описание стратегии {st.Title}:")));
                RcbxDescription.Document.Blocks.Add(new Paragraph(new Run(st.Stratetgy.Description)));
                List<string> listPath=new List<string>();
                 var listS = _dataRobots.GetPachScriptSave();

                if (listS != null)
                {
                    foreach (var pair in listS)
                    {
                        
                        // A save location is offered only if it belongs to the same folder index
                        // and already holds both the .xaml and .cs of the selected strategy.
                        if (st.IndexFolder != pair.IndexFolder) continue;
                        if (!File.Exists(pair.Value + st.Stratetgy.Title + ".xaml")||!File.Exists(pair.Value + st.Stratetgy.Title + ".cs")) continue;
                        listPath.Add(pair.Title);
                    }
                }
                // Offers location titles, which BtnSave matches back to paths by Title and
                // IndexFolder.
                CmbxPathSave.ItemsSource = listPath;
                CmbxPathSave.SelectedIndex = 0;
                // Shifts by one to match BtnSave, which subtracts one from the selected type.
                CmbxType.SelectedIndex = (int)st.Stratetgy.StratetgyType + 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                
            }
        }

        /// <summary>
        /// On a left click the tree item under the pointer is found, and its data header gives the
        /// title for a proposed copy name.
        /// </summary>
        private void TrvStratetgies_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    DependencyObject d = sender as DependencyObject;

                    if (d != null)
                    {
                        DependencyObject tr = VisualUpwardSearch<TreeViewItem>(e.OriginalSource);

                        if (tr != null)
                        {
                            // The header is the bound StratetgyListFolder, and Random.Next(1,
                            // 1000) gives 1 to 999, e.g. a title "Trend" gives "Копия_Trend_457".
                            TxbxStratetgy.Text = @"Копия_" + ((StratetgyListFolder)((TreeViewItem)tr).Header).Title +
                               @"_" + (new Random().Next(1, 1000));
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Climbs from the clicked element to the nearest ancestor of type T, or returns null at
        /// the root. Visual parents are used first, and logical parents cover elements such as text
        /// runs that have no visual parent.
        /// </summary>
        private static DependencyObject VisualUpwardSearch<T>(object source)
        {
            try
            {
                DependencyObject returnVal = source as DependencyObject;

                while (returnVal != null && !(returnVal is T))
                {
                    DependencyObject tempReturnVal = VisualTreeHelper.GetParent(returnVal);
                    if (tempReturnVal == null)
                    {
                        tempReturnVal = LogicalTreeHelper.GetParent(returnVal);
                    }
                    returnVal = tempReturnVal;
                }

                return returnVal;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        private void CmbxType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
                
            }
        }
    }
}
