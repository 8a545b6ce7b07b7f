namespace Adapter.Quik.Providers {
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Runtime.CompilerServices;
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
				// The base getter reports true whatever was assigned, so a subclass that tracks
				// real state has to override IsConnected.
				return true;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set {}
		}

		/// <summary>
		/// Дата и время последних данных
		/// </summary>
		public System.DateTime DataReceived {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				// This reads as the default DateTime, the smallest possible value, so any age
				// computed from it comes out very large.
				return default(System.DateTime);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected set {}
		}

		/// <summary>
		/// Флаг ошибки
		/// </summary>
		public bool IsError {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				// IsError reads true whatever the setter receives, including after ResetError.
				return true;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected set {}
		}

		/// <summary>
		/// Сброс ошибки
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ResetError() {}

		/// <summary>
		/// Передает данные полученные по DDE в обработчик
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PutDdeData(byte[] data, string topic) {}

		/// <summary>
		/// Передачи данных из таблицы
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected bool IsSend(XlTable xt) {
			// Every table, including null, is reported as sendable here.
			return true;
		}

		/// <summary>
		/// Вывод сообщения ошибки
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ShowError(string mes, string source, AbstractTerminal terminal) {}
	}
}
