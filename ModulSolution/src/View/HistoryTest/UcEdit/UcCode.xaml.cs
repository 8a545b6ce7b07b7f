/*
 * Loads a strategy's source code into a view model, turns a DevExpress rich-edit control into a
 * plain C# editor with syntax coloring, compiles that code and saves it back into the strategy.
 * LoadStratetgyParam must run first: it stores the strategy and logic object that Compile and
 * SaveCode use, and fills logic.ViewModel.Code from a zip package on disk or from the project's
 * main file text. When the editor loads, a nested highlighting service replaces the control's own;
 * each run reparses the whole document as C# and looks up colors by token category. Compile shows
 * a package dialog, compiles, and then either lists errors in a grid or records the assembly name
 * and version on the strategy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using DevExpress.CodeParser;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraRichEdit.Services;
using Ionic.Zip;
using ModulSolution.Logic;
using ModulSolution.Model;
using ModulSolution.Model.HistoryTest;
using CompilerResults = System.CodeDom.Compiler.CompilerResults;
using SourceHelper = ModulSolution.Logic.Tools.SourceHelper;
using DralaTec.HelpClass.Component;

namespace ModulSolution.View.HistoryTest.UcEdit
{
    /// <summary>
    /// Логика взаимодействия для UcCode.xaml
    /// </summary>
    public partial class UcCode : UserControl
    {
        /// <summary>
        /// Strategy being edited, set by LoadStratetgyParam and read by Compile, SetAttribute and
        /// SaveCode.
        /// </summary>
        private StratetgyItem _stratetgy;

        /// <summary>
        /// Supplies build paths, packages and source files; Compile and SaveCode use it directly,
        /// so LoadStratetgyParam must have been called with a non-null logic first.
        /// </summary>
        private LogicModuls _logic;

        private bool _load = true;

        /// <summary>
        /// Captured from the sender of the editor's Loaded or InitializeDocument event; handlers
        /// that need it return early while it is null.
        /// </summary>
        private RichEditControl RichCode;

        /// <summary>
        /// Snapshot of the document text, rebuilt from scratch on every TextChanged event.
        /// </summary>
        private StringBuilder text;

        public UcCode()
        {
            InitializeComponent();

            Loaded += (UcCode_OnLoaded);
        }

        private void UcCode_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing here makes the explorer registration happen only on the first Loaded,
            // even if the control is later unloaded and loaded again.
            Loaded -= (UcCode_OnLoaded);

            ExplorerHistoryTest.Instance.ComponentExplorer = ModuleExplorerComponent.UcCode;
        }

        public void LoadStratetgyParam(StratetgyItem stratetgy, LogicModuls logic, bool rebuild)
        {
            _stratetgy = stratetgy;

            _logic = logic;

            // Strategy and logic are stored before this check, so a null logic still replaces any
            // earlier values and leaves the view model untouched.
            if(logic == null) return;

            #region Формарование файла кода

            // With rebuild true the project is built before the package is assembled, so the
            // package reflects the latest build.
            if (rebuild)
                logic.Build();

            //Подключам атефакты
            logic.BuildPackageZip();

            string packageCode;

            // Plain concatenation, so BinaryDir must end with a separator: "C:\bin\" gives
            // "C:\bin\build\temp\project.pack".
            string file = logic.BinaryDir + "build\\" + "temp\\" + "project.pack";

            if (File.Exists(file))
            {
                using (ZipFile zf = new ZipFile(file))
                {
                    MemoryStream stream = new MemoryStream();

                    zf["code/main.txt"].Extract(stream);

                    var data = stream.ToArray();

                    // Entry bytes are decoded as UTF-16 (Encoding.Unicode), so main.txt must have
                    // been written in that encoding.
                    packageCode = Encoding.Unicode.GetString(data, 0, data.Length);
                }
            }
            else
            {
                // Used when no package file exists on disk.
                packageCode = logic.ProjectCsPackage.MainFileTxt;
            }

            logic.ViewModel.Code = packageCode;
            #endregion
        }

        private void RichCode_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Cast from the sender; a sender of another type leaves RichCode null and highlighting
            // is not installed.
            RichCode = sender as RichEditControl;

            if (RichCode == null) return;

            //Код позволяющий раскрашивать синтаксис текста
            var service = new SyntaxHighlightService(RichCode);
            // Removing first ensures the control resolves this highlighter rather than a
            // previously registered one.
            RichCode.RemoveService(typeof (ISyntaxHighlightService));
            RichCode.AddService(typeof(ISyntaxHighlightService), service);
        }

        private void RichCode_TextChanged(object sender, EventArgs e)
        {
            if (RichCode == null) return;

            text = new StringBuilder(RichCode.Document.Text);
        }

        private void RichCode_OnInitializeDocument(object sender, EventArgs e)
        {
            RichCode = sender as RichEditControl;
            SetParamTextRich();
        }

        private void SetParamTextRich()
        {
            if (RichCode == null) return;

            // Simple view plus the disabled capabilities make the editor treat content as plain
            // text, so typed or pasted formatting, tables, pictures and sections are not kept;
            // Undo is set to Hidden, not Disabled.
            RichCode.ActiveViewType = RichEditViewType.Simple;

            RichCode.DocumentCapabilities.Bookmarks = DocumentCapability.Disabled;
            RichCode.DocumentCapabilities.CharacterFormatting = DocumentCapability.Disabled;
            RichCode.DocumentCapabilities.Fields = DocumentCapability.Disabled;
            RichCode.DocumentCapabilities.FloatingObjects = DocumentCapability.Disabled;
            RichCode.DocumentCapabilities.HeadersFooters = DocumentCapability.Disabled;
            RichCode.DocumentCapabilities.InlinePictures = DocumentCapability.Disabled;
            RichCode.DocumentCapabilities.Paragraphs = DocumentCapability.Disabled;
            RichCode.DocumentCapabilities.ParagraphStyle = DocumentCapability.Disabled;
            RichCode.DocumentCapabilities.Sections = DocumentCapability.Disabled;
            RichCode.DocumentCapabilities.TableCellStyle = DocumentCapability.Disabled;
            RichCode.DocumentCapabilities.TableStyle = DocumentCapability.Disabled;
            RichCode.DocumentCapabilities.Undo = DocumentCapability.Hidden;
            RichCode.HorizontalRulerOptions.Visibility = RichEditRulerVisibility.Hidden;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnCompile_OnClick(object sender, RoutedEventArgs e)
        {
            Compile();
        }

        /// <summary>
        /// Returns true only on success; cancelling the dialog, a missing strategy, an exception or
        /// any compiler error all return false.
        /// </summary>
        private bool Compile()
        {

            // The package is built and shown before the strategy null check, so the user confirms
            // the dialog even when compilation will then be refused.
            byte[] project = _logic.GetModulePackage();

            FormOutInfoPackage form = new FormOutInfoPackage(project);

            form.RefreshArchiv();

            // ShowDialog returns a nullable bool; null counts as false and cancels compilation.
            if (form.ShowDialog().GetValueOrDefault() == false)
            {
                DevMessageBox.Warning("Компиляция отменена пользователем");
                return false;
            }

            CompilerResults results = null;

            try
            {
                if (_stratetgy == null)
                {
                    DevMessageBox.Warning("Нет стратегии для компиляции информации");
                    return false;
                }

                //Передаем файлы для компиляции
                List<FileCode> files=new List<FileCode>();

                // Only the single "Code" file is passed to the compiler.
                FileCode fileCode=new FileCode();
                fileCode.File = _logic.GetFileCode("Code",true);
                files.Add(fileCode);
                results = SourceHelper.Compile(files,_logic.BinaryDir);

            }
            catch (Exception res)
            {
                DevMessageBox.Warning("Компиляция не полная\r\n" + res.Message);
                return false;
            }

            // A null result skips the error check and continues as a success.
            if (results != null)
            {
                if (results.Errors.Count > 0)
                {
                    DtgdErrors.ItemsSource = results.Errors;
                    // Widening the first grid row to 370 makes the error list visible; nothing
                    // here sets it back.
                    GridMain.RowDefinitions[0].Height = new GridLength(370);
                    return false;
                }
            }

            // Assembly name, version and the kernel flag are written only after an error-free
            // compile.
            _stratetgy.NameAsembly = _logic.GetNameAsembly;
            
            SetAttribute();

            DevMessageBox.Information("Файл успешно скомпилирован");

            _stratetgy.IsIdentityKernel = true;

            

            return true;
        }

        private void SetAttribute()
        {
            // The version is read from the built assembly at BinaryDir plus the assembly name;
            // every other attribute is reset to an empty string.
            DllFullName portfolio = new DllFullName(_logic.BinaryDir + _logic.GetNameAsembly);

            _stratetgy.AssemblyTitle = "";
            _stratetgy.AssemblyProduct = "";
            _stratetgy.Guid = "";
            _stratetgy.AssemblyFileVersion = "";
            _stratetgy.AssemblyVersion = portfolio.Version;
            _stratetgy.AssemblyDescription = "";
            _stratetgy.AssemblyCopyright = "";
            _stratetgy.AssemblyCompany = "";
        }

        /// <summary>
        /// Сохранить данные
        /// </summary>
        public bool SaveCode(StratetgyEditModel model)
        {
            
            // Save order: store code, recompile if needed, rebuild the project zip, save protocol
            // XML, copy the zip into the strategy, then drop the dependency.
            try
            {
                _stratetgy.Code = model.CodeByte;
                _stratetgy.DocumentFormat = model.DocumentFormat;

                // Only strategies flagged IsValidKernel are recompiled; a failed compile aborts
                // the save after Code and DocumentFormat were already assigned.
                if(_stratetgy.IsValidKernel)
                {
                     bool result = Compile();

                     if (!result) return false;
                }

                #region Построение пакета - тест

                // The view model gets the edited code before the zip is built, so the package
                // carries the latest text.
                _logic.ViewModel.Code = model.Code;
                _logic.BuildProjectZipFromViewModel();

                _logic.TryFixedProtocolXml();

                //Сохраняем общую информацию о проекте
                _logic.SaveProtocolXmlWithProject();

                #endregion

                // Clone copies the byte array, so later writes into ProjectZipByte's buffer do not
                // change the strategy's package.
                _stratetgy.Package = (byte[])_logic.ProjectZipByte.Clone();

                //Удаляем зависимость
                _logic.RemoveDependenceProject();

                ExplorerHistoryTest.Instance.SaveModulLogicId(_logic.Id);

                return true;
            }
            catch (Exception e)
            {
                // Any exception along the way is shown to the user and the method returns false.
                DevMessageBox.Warning(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Сбросить признак редактирования
        /// </summary>
        public void Saved()
        {
        }

        /// <summary>
        /// Wraps another command factory and forwards every command id to it unchanged.
        /// </summary>
        public class CustomRichEditCommandFactoryService : IRichEditCommandFactoryService
        {
            private readonly IRichEditCommandFactoryService service;

            public CustomRichEditCommandFactoryService(IRichEditCommandFactoryService service)
            {
                this.service = service;
            }

            RichEditCommand IRichEditCommandFactoryService.CreateCommand(RichEditCommandId id)
            {
                return service.CreateCommand(id);
            }
        }

        /// <summary>
        /// Colors C# tokens in the editor; both interface entry points run the same full reparse.
        /// </summary>
        public class SyntaxHighlightService : ISyntaxHighlightService
        {
            private readonly RichEditControl editor;

            private readonly UcCode.SyntaxHighlightInfo syntaxHighlightInfo;

            public SyntaxHighlightService(RichEditControl editor)
            {
                this.editor = editor;
                syntaxHighlightInfo = new SyntaxHighlightInfo();
            }

            void ISyntaxHighlightService.ForceExecute()
            {
                Execute();
            }

            void ISyntaxHighlightService.Execute()
            {
                Execute();
            }

            /// <summary>
            /// Each call retokenizes the entire document text, not just the changed range.
            /// </summary>
            private void Execute()
            {
                string code = editor.Document.Text;

                //Позиции документа считают конец абзаца одним символом
                if (code != null)
                    code = code.Replace("\r\n", "\n");

                TokenCollection tokens = Parse(code);
                HighlightSyntax(tokens);
            }

            private TokenCollection Parse(string code)
            {
                // Null or empty text yields no tokens, so no highlighting is applied and existing
                // coloring is not cleared.
                if (string.IsNullOrEmpty(code)) return null;

                ITokenCategoryHelper tokenizer = CreateTokenizer();

                if (tokenizer == null) return null;

                return tokenizer.GetTokens(code);
            }

            private ITokenCategoryHelper CreateTokenizer()
            {
                return TokenCategoryHelperFactory.CreateHelper(ParserLanguageID.CSharp);
            }

            private void HighlightSyntax(TokenCollection tokens)
            {
                // Applying is skipped when there are no tokens, and again below if none produced a
                // highlight.
                if (tokens == null || tokens.Count == 0) return;

                List<SyntaxHighlightToken> syntaxTokens = new List<SyntaxHighlightToken>(tokens.Count);

                for (int i = 0; i < tokens.Count; i++)
                {
                    CategorizedToken token = tokens[i] as CategorizedToken;

                    if (token != null)
                        HighlightCategorizedToken(token, syntaxTokens);
                }

                if (syntaxTokens.Count > 0)
                    editor.Document.ApplySyntaxHighlight(syntaxTokens);
            }

            private void HighlightCategorizedToken(CategorizedToken token, List<SyntaxHighlightToken> syntaxTokens)
            {
                SyntaxHighlightProperties highlightProperties = syntaxHighlightInfo.CalculateTokenCategoryHighlight(token.Category);

                // Tokens whose category has no entry in the color map, or that have zero length,
                // keep the editor's default formatting.
                if (highlightProperties == null || token.Length <= 0) return;

                syntaxTokens.Add(SetTokenColor(token, highlightProperties, Color.Empty));
            }

            private SyntaxHighlightToken SetTokenColor(Token token, SyntaxHighlightProperties foreColor, Color backColor)
            {
                // Start position and length are copied straight from the parser, relying on the
                // newline normalization in Execute.
                return new SyntaxHighlightToken(token.StartPosition, token.Length, foreColor);
            }
        }

        /// <summary>
        /// Maps token categories to foreground colors used by the highlighter.
        /// </summary>
        public class SyntaxHighlightInfo
        {
            private readonly Dictionary<TokenCategory, SyntaxHighlightProperties> properties;

            public SyntaxHighlightInfo()
            {
                properties = new Dictionary<TokenCategory, SyntaxHighlightProperties>();
                Reset();
            }

            /// <summary>
            /// Clears the map and re-adds eight categories; Text, Number and Operator share black.
            /// </summary>
            public void Reset()
            {
                properties.Clear();

                Add(TokenCategory.Text, Color.Black);
                Add(TokenCategory.Keyword, Color.FromArgb(35, 35, 255));
                Add(TokenCategory.String, Color.Brown);
                Add(TokenCategory.Comment, Color.Green);
                Add(TokenCategory.XmlComment, Color.Gray);
                Add(TokenCategory.PreprocessorKeyword, Color.Magenta);
                Add(TokenCategory.Number, Color.Black);
                Add(TokenCategory.Operator, Color.Black);
            }

            private void Add(TokenCategory category, Color foreColor)
            {
                SyntaxHighlightProperties item = new SyntaxHighlightProperties();
                item.ForeColor = foreColor;
                // Indexer assignment overwrites an existing category instead of throwing as
                // Dictionary.Add would.
                properties[category] = item;
            }

            public SyntaxHighlightProperties CalculateTokenCategoryHighlight(TokenCategory category)
            {
                SyntaxHighlightProperties result;

                if (properties.TryGetValue(category, out result))
                    return result;

                // Null tells the caller to skip the token.
                return null;
            }
        }
    }
}
