using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Adapter;
using DralaTec.Model;
using DralaTec.Model.Statistics;
using StyleAndControls;

namespace ModulSolution.View.Charts
{
    /// <summary>
    /// Логика взаимодействия для GlassHistoryView.xaml
    /// </summary>
    public partial class GlassHistoryView : Window
    {
        private StatisticDeals _deal;
        /// <summary>
        /// Holds the deal's terminal time, taken once in the constructor.
        /// </summary>
        private DateTime _startTime;
        private DateTime _endtTime;

        /// <summary>
        /// Конструктор при переходе на историю графики с окна статистики
        /// </summary>
        /// <param name="brm">Модель робота</param>
        /// <param name="deal">Экземпляр сделки со стороны терминала</param>
        /// <param name="all"> Класс для работы с SOAP терминала </param>
        public GlassHistoryView(BaseRobotModel brm, StatisticDeals deal, AllTerminals all)
        {
            InitializeComponent();
            _deal = deal;
            // The replay window opens at the time the terminal recorded for the chosen deal, so
            // the deal must not be null here.
            _startTime = _deal.DateTimeEnter;
            // A missing terminal connection only triggers a warning; the window is still built,
            // and the robot model argument is not kept.
            if (all == null)
            {
                System.Windows.Forms.MessageBox.Show("Не удалось связаться с терминалом. проект нуждается в доработке", "Ошибка связи", System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        private void BtnLoad_Click(object sender, RoutedEventArgs e)
        {
        }

        private void timer_tick(object sender, EventArgs e)
        {
        }

        private void BtnPlay_Click(object sender, RoutedEventArgs e)
        {
        }

        private void SliderVideo_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void Btnstop_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Функция проверки указанного робота на инстанс
        /// </summary>
        /// <param name="brm">Модель робота</param>
        /// <param name="deal">Экземпляр сделки со стороны терминала</param>
        public void CheckBrm(BaseRobotModel brm, StatisticDeals deal)
        {
        }

    }
}
