using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using TerminalZenravo.Model;
using TerminalZenravo.View.Registration;
using TerminalZENRAVO.Controller.Csv;

namespace TerminalZenravo
{
    /// <summary>
    /// Лицензия программы на сервере лицензий (проверки CheckTypeLicenceAndCount)
    /// </summary>
    public partial class MainWindow
    {
        public bool IsConnectSuccessServer { get; set; }
        public bool IsConnectionRemoteServer { get; set; }

        /// <summary>
        /// false - время лицензии берется с сервера
        /// </summary>
        public bool IsLocalDataBase { get; set; }

        /// <summary>
        /// Проверка лицензии программы (файл лицензии, срок по времени сервера, активация демо)
        /// </summary>
        internal Logik.CheckTypeLicenceAndCount CheckTypeLicence { get; private set; }

        public ControllerTrModel ControllerTr { get; } = new ControllerTrModel();
        internal TerminalActionRegModel TerminalActionRegModel { get; } = new TerminalActionRegModel();
        public RegWindowModel RegWindowModel { get; } = new RegWindowModel();
        public RegistrationLogic RegistrationLogic { get; } = new RegistrationLogic();
        public ActionWithTerminalServer ActionWithTerminalServer { get; } = new ActionWithTerminalServer();

        /// <summary>
        /// Панели, которые закрываются по тарифу
        /// </summary>
        public WrapPanel imgWrapPanel { get; } = new WrapPanel();
        public LayoutPanel panelDockingRegistration { get; } = new LayoutPanel();
        public LayoutPanel panelDockingRemoteServerActivated { get; } = new LayoutPanel();
        public LayoutPanel panelDockingRemoteServerConfig { get; } = new LayoutPanel();
        public LayoutPanel panelDockingAdvanced { get; } = new LayoutPanel();
        public LayoutPanel panelDockingScript { get; } = new LayoutPanel();

        public string EncodeBase64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? ""));
        }

        /// <summary>
        /// Сведения о лицензии из лицензии программы
        /// </summary>
        public void SetRegInfo()
        {
            TerminalActionRegModel.RegInfoModul.TypeLicense = License.LicenseType;
        }

        public void SetTextBrowserRed(string text)
        {
            LogError.Warn(text);
            MessageBox.Show(text, "Лицензия", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// Снова окно регистрации
        /// </summary>
        public void RestoreRegiser()
        {
            new WinRegistrationAutorization(this) { Owner = this }.Show();
        }
    }
}
