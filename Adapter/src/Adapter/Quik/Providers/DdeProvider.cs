namespace Adapter.Quik.Providers {
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Runtime.CompilerServices;
	using Adapter.Quik.Providers.Channels;
	using Adapter.Quik.Providers.EtsBase.Entities;
	using Adapter.Quik.Providers.XlDde;
	using Adapter.Quik.Settings;
	using DralaTec.Model;
	using BelbeNor;
	using BelbeNor.Table;

	/// <summary>
	/// ///////////////////////////////////////////// DDEProvider /////////////////////////////////////////////////////////////
	/// </summary>
	internal class DdeProvider : ViewModelBase {
		/// <summary>
		/// Хранит объект DDE-сервера
		/// </summary>
		public object _server;

		/// <summary>
		/// Хранит состояние соединения
		/// </summary>
		public bool IsConnected;

		/// <summary>		
		/// Хранит список созданных файлов настроек ddeglass.xml
		/// </summary>
		private List<string> _createdGlassFiles;

		/// <summary>
		/// Хранит список созданных канала DDE
		/// </summary>
		private ObservableCollection<DdeGlass> _ddeGlassChannelList;

		/// <summary>
		/// Хранит список созданных файлов настроек ddeglass.xml
		/// </summary>
		private List<string> _ddeChannelGlass {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				// The getter returns null and the setter keeps nothing, so code reading this list
				// after assigning it still gets null and must check for it.
				return null;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set {}
		}

		/// <summary>
		/// The constructor sets no fields, so _server and both lists start as null and IsConnected
		/// starts as false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DdeProvider() { 

		}

		/// <summary>
		/// Подключает DDE-канал
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Connect(QuikClass staticQuik) {
			if (IsConnected) return;
			var server = new XlDdeServer(Cfg.DdeServer);
			var ets = new EtsContext(staticQuik);
			void Add(string topic, XlDdeChannel channel) {
				channel.EtsContext = ets;
				server.AddChannel(topic, channel);
			}
			Add(Cfg.DdeChannelCurrentList, new DdeChannelCurrentList(staticQuik));
			Add(Cfg.DdeChannelOrders, new DdeChannelOrderList(staticQuik));
			Add(Cfg.DdeChannelDealsList, new DdeChannelDealList(staticQuik));
			Add(Cfg.DdeChannelStopOrders, new DdeChannelStopOrderList(staticQuik));
			Add(Cfg.DdeChannelPositionToClientAccount, new DdeChannelPositionFutures(staticQuik));
			Add(Cfg.DdeChannelLimiteToEmitent, new DdeChannelPositionShares(staticQuik));
			Add(Cfg.DdeLimeiteByCash, new DdeChannelLimitMoneyShares(staticQuik));
			Add(Cfg.DdeChannelLimiteByAccount, new DdeChannelLimiteMoneyFutures(staticQuik));
			Add(Cfg.DdeChannelportfel, new DdeChannelPortfel(staticQuik));
			Add(Cfg.DdeOption, new DdeChannelOptionData(staticQuik));
			server.Register();
			_server = server;
			IsConnected = true;
		}

		/// <summary>
		/// Подключает DDE-канал данные стакана с учетом, данные сортируются по классу инструмента
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ConnectDdeGlass(QuikClass staticQuik) {
		}

		/// <summary>
		/// Добавляет DDE-канал
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddNewChannelDdeGlass(QuikClass staticQuik) {
		}

		/// <summary>
		/// Отключает и очищает DDE-канал
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Disconnect() {
			((XlDdeServer)_server)?.Dispose();
			_server = null;
			IsConnected = false;
		}

		/// <summary>
		/// Свойство списка созданных канала DDE
		/// </summary>
		public ObservableCollection<DdeGlass> DdeGlassChannelList {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				// This getter returns null and the setter discards the value, so code that binds
				// to or iterates the channel list needs a null check.
				return null;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set {}
		}

		/// <summary>
		/// Метод генерации имён файла DDE стакана
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GeneratedAllDdeGlassChannel(QuikClass _quik) {
		}

	}
}

namespace Adapter.Quik.Providers.XlDde {
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using Adapter.Quik.Providers.EtsBase.Entities;
	using BelbeNor;

	/// <summary>
	/// A subclass must supply ProcessTable, which receives each parsed table with its topic, and
	/// Disconnected, which receives the new connection flag.
	/// </summary>
	internal abstract class XlDdeChannel {

		/// <summary>
		/// Флаг сообщения о неизвесном или созданном инструменте  
		/// </summary>
		private bool _isShowMessage;

		/// <summary>
		/// Данные получены
		/// </summary>
		public bool IsLoadMessage;

		/// <summary>
		/// Статус передачи данных
		/// </summary>
		private bool _isTransferring;

		/// <summary>
		/// Хранит список пространств имён
		/// </summary>
		public List<string> Namespace;

		/// <summary>
		/// Хранит дату последнего обновления данных
		/// </summary>
		private System.DateTime _lastUpdate;

		/// <summary>
		/// Хранит статус ошибки от сервера DDE если метод PutDdeData возвращает false
		/// </summary>
		private bool _isServerError;

		/// <summary>
		/// Число строк заголовка после строки имен колонок
		/// </summary>
		protected int HeaderRowsCount;

		/// <summary>
		/// Таблицы подключения, в которые канал кладет строки
		/// </summary>
		public EtsContext EtsContext;

		protected XlDdeChannel() {
			Namespace = new List<string>();
		}

		protected XlDdeChannel(string service, string table) {
			Namespace = new List<string> { service, table };
		}

		/// <summary>
		/// Обработка данных DDE
		/// </summary>
		protected abstract void ProcessTable(XlTable xt, string topic);

		/// <summary>
		/// Событие происходит при отключении срабатывает флаг
		/// </summary>
		public abstract void Disconnected(bool isConnected);

		/// <summary>
		/// Состояние соединения
		/// </summary>
		public virtual bool IsConnected {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return _isTransferring;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _isTransferring = value; }
		}

		/// <summary>
		/// Дата и время последних данных
		/// </summary>
		public System.DateTime DataReceived {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return _lastUpdate;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected set { _lastUpdate = value; }
		}

		/// <summary>
		/// Флаг ошибки
		/// </summary>
		public bool IsError {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return _isServerError;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected set { _isServerError = value; }
		}

		/// <summary>
		/// Сброс ошибки
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ResetError() {
			IsError = false;
		}

		/// <summary>
		/// Передает данные полученные по DDE в обработчик
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PutDdeData(byte[] data, string topic) {
			try {
				var xt = new XlTable(data, topic);
				if (!IsSend(xt)) return;
				ProcessTable(xt, topic);
				DataReceived = System.DateTime.Now;
				IsLoadMessage = true;
			}
			catch (System.Exception ex) {
				IsError = true;
				ShowError(ex.Message, topic, EtsContext?.Quik);
			}
		}

		/// <summary>
		/// Передачи данных из таблицы
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected bool IsSend(XlTable xt) {
			return xt != null && xt.HRows > 0 && xt.WCols > 0;
		}

		/// <summary>
		/// Вывод сообщения ошибки
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ShowError(string mes, string source, AbstractTerminal terminal) {
			(terminal as QuikClass)?.NotifyMessage("DDE " + source + ": " + mes);
		}
	}
}
