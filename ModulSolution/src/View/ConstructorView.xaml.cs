/*
 * A DevExpress docking DocumentPanel whose layout comes from ConstructorView.xaml through
 * InitializeComponent. The parameterless constructor lets XAML or a designer create it, and the
 * other accepts terminals, a path, a LogicModuls and a dispatcher but likewise only builds the
 * layout.
 */
namespace ModulSolution.View
{
    using System.Windows;
    using System.Windows.Controls;
    using DralaTec.Enums;
    using DralaTec.Functions;
    using Adapter;
    using Controller;
    using Model;
    using DevExpress.Xpf.Docking;
    using Logic;
    using DralaTec;

    /// <summary>
    ///     Логика взаимодействия для ConstructorView.xaml
    /// </summary>
    public partial class ConstructorView : DocumentPanel
    {
        private readonly string _path;
        private LogicModuls _logicModuls;
        private System.Windows.Threading.Dispatcher _dispatcher;
        public ConstructorView()
        {
            InitializeComponent();
        }

        public ConstructorView(AllTerminals term, string path, LogicModuls logicModul, System.Windows.Threading.Dispatcher dispatcher)
        {
            InitializeComponent();
        }
    }
}
