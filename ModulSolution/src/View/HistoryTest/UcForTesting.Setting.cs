using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using ModulSolution.Logic;
using ModulSolution.Model;
using DralaTec.Model;
using BelbeNor.BaseClass;
using BelbeNor.Models;
using StyleAndControls.Controls;

namespace ModulSolution.View.HistoryTest
{
	public partial class UcForTesting
	{
		#region Поля

		#region инструменты

		/// <summary>
		/// коллекция инструментов
		/// </summary>
		private List<ISymbolDetailModel> _symbolDetailModel;

		/// <summary>
		/// последняя запись папки таймфрейма - сбросить при открытии для другого инструмента
		/// </summary>
		private string _lastSelectedDirectory;

		#endregion

		#region отображение процесса бэктестинга

		/// <summary>
		/// признак прерывания тестирования
		/// </summary>
		private bool _breakTesting;

		/// <summary>
		///	Признак окончания загрузки настроек.
		/// </summary>
		private bool loadParamEnd;

		private TextBox _textBox;

		/// <summary>
		/// This counts symbols covered by a multi-symbol test run. It goes with the per-test
		/// results kept in _reportManyTestList.
		/// </summary>
		private int _countSymbolTest;

		/// <summary>
		/// These are the results of tests run over several symbols, one entry per test.
		/// </summary>
		private ObservableCollection<ReportOptimModel> _reportManyTestList;

		/// <summary>
		///     Время последнего перерисовывания, нужно чтобы не перерисовывать
		///     на каждом баре
		/// </summary>
		private DateTime _lastUpdateChartControl;

		private ObservableCollection<IStatisticDeal> statisticDeal;
		/// <summary>
		///     Время последнего обновления статистической информации
		/// </summary>
		private DateTime _lastUpdateStatInfo;

		#endregion

		#region параметры робота

		/// <summary>
		/// описание позиции
		/// </summary>
		private PositionSizeModel _posSize;

		/// <summary>
		/// поле ввода цены выставления лимитного ордера
		/// </summary>
		private MyDitgitTexBox _ditgitTexBox;

		/// <summary>
		/// последнее введенное в поле значение (определяется новый ввод или изменение фокуса)
		/// </summary>
		private string _lastValue;

		#endregion

		#region оптимизация

		/// <summary>
		/// кол-во точек расчета в процессе оптимизации
		/// </summary>
		private int _countOptim;

		/// <summary>
		/// выбранные параметры оптимизации
		/// </summary>
		private List<ParamOptimizationModel> listOptim;

		/// <summary>
		/// These are the result rows of the current optimization, one per calculated parameter set.
		/// </summary>
		private ObservableCollection<ReportOptimModel> _reportOptimModelList;

		/// <summary>
		/// продолжительность последней оптимизации
		/// </summary>
		private string _timeLastOptim;

		/// <summary>
		/// This holds the logic used to pick the systems computed in the current optimization.
		/// </summary>
		private LogicSelectedSystem _logicSelected;

		#endregion


		#endregion

		#region Методы

		private void InitSettings()
		{
		}

		#endregion
	}
}
