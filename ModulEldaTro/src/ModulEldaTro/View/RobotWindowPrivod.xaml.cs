using System.Collections.ObjectModel;
using System.Windows.Threading;
using DevExpress.Xpf.Docking;
using Adapter;
using ModulSolution.Logic;
using DralaTec.Model;

namespace ModulEldaTro.View
{
    public partial class RobotWindowPrivod : DocumentPanel
    {

        private AllTerminals absTerminal;


        public RobotWindowPrivod()
        {
        }

        internal ObservableCollection<BaseRobotModel> TableItems = new ObservableCollection<BaseRobotModel>();
        private readonly string _path;
        private LogicModuls _logicModuls = new LogicModuls();
        Dispatcher _dispatcher;

        /// <summary>
        /// Keeps the given module logic, terminals, dispatcher and path, replacing the LogicModuls
        /// created at field initialisation.
        /// </summary>
        public RobotWindowPrivod(AllTerminals term, string path, LogicModuls logicModul, Dispatcher dispatcher)
        {
            _logicModuls = logicModul;
            absTerminal = term;
            InitializeComponent();
            // по заголовку меню модуля находит открытое окно (CheckOpenDocumentBool)
            Caption = ModulEldaTro.Config.CfgModulEldaTro.NameMenuEldaTro;
            _dispatcher = dispatcher;
            _path = path;

            // Runs after InitializeComponent, since UcEldaTro is created by the XAML and is not
            // available before that call.
            UcEldaTro.Load(term);
        }
    }
}
