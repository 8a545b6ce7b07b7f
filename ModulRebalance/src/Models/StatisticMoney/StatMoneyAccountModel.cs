using BelbeNor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ModulRebalance.Models.StatisticMoney
{
	/// <summary>
	/// Общая статистика по аккаунту
	/// </summary>
	[Serializable]
	public class StatMoneyAccountModel : ViewModelBase, ISerializable
	{
		#region Свойства
		
		/// <summary>
		/// Признак добавления
		/// </summary>
		[XmlIgnore]
		public bool add { get; set; }
		
		/// <summary>
		/// Признак редактирования
		/// </summary>
		[XmlIgnore]
		public bool IsEdit { get; set; }

		/// <summary>
		/// Признак изменения
		/// </summary>
		[XmlIgnore]
		public bool IsUpdate { get; set; }
		
		#endregion //Свойства
		
		#region Свойства Set Get

		/// <summary>
		/// Признак запуска учета
		/// </summary>
		private bool _isRun;
		/// <summary>
		/// Признак запуска учета
		/// </summary>
		public bool IsRun
		{
			get { return _isRun; }
			set
			{
				// Notifies only on a real change, so assigning the same value does not refresh
				// bindings.
				if (_isRun != value)
				{
					_isRun = value;
					RaisePropertyChanged(() => IsRun);
				}
			}
		}

		/// <summary>
		/// Имя аккаунта
		/// </summary>
		private string _name;
		/// <summary>
		/// Имя аккаунта
		/// </summary>
		public string Name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					_name = value;
					RaisePropertyChanged(() => Name);
				}
			}
		}
		
		/// <summary>
		/// Список валют
		/// </summary>
		private List<string> _currencyList;
		/// <summary>
		/// Список валют
		/// </summary>
		public List<string> CurrencyList
		{
			// Created on first read, so the getter never returns null and an empty list is saved
			// instead of null.
			get { return _currencyList ?? (_currencyList = new List<string>()); }
			set
			{
				// Compared by reference: adding to the current list in place raises no
				// notification, while assigning a new list with the same items does.
				if (!ReferenceEquals(_currencyList, value))
				{
					_currencyList = value;
					RaisePropertyChanged(() => CurrencyList);
				}
			}
		}
		
		/// <summary>
		/// Список аккаунтов
		/// </summary>
		private List<string> _accountList;
		/// <summary>
		/// Список аккаунтов
		/// </summary>
		public List<string> AccountList
		{
			get { return _accountList ?? (_accountList = new List<string>()); }
			set
			{
				if (!ReferenceEquals(_accountList, value))
				{
					_accountList = value;
					RaisePropertyChanged(() => AccountList);
				}
			}
		}

		/// <summary>
		/// Данные по валюте
		/// </summary>
		private ObservableCollection<StatMoneyCommonModel> _statistics;
		/// <summary>
		/// Данные по валюте
		/// </summary>
		public ObservableCollection<StatMoneyCommonModel> Statistics
		{
			// The collection reports added and removed items itself; this setter only reports
			// replacing the whole collection.
			get { return _statistics ?? (_statistics = new ObservableCollection<StatMoneyCommonModel>()); }
			set
			{
				if (!ReferenceEquals(_statistics, value))
				{
					_statistics = value;
					RaisePropertyChanged(() => Statistics);
				}
			}
		}
		
		#endregion //Свойства Set Get
		
		#region Конструкторы
		
		/// <summary>
		/// Конструктор для сериализации
		/// </summary>
		public StatMoneyAccountModel()
		{
		}
		
		/// <summary>
		/// Конструктор для сериализации
		/// </summary>
		public StatMoneyAccountModel(SerializationInfo info, StreamingContext context)
		{
			// The keys must match the names written in GetObjectData; renaming either side makes
			// previously saved data unreadable.
			IsRun = info.GetBoolean("IsRun");
			Name = info.GetString("Name");
			CurrencyList = (List<string>)info.GetValue("CurrencyList", typeof(List<string>));
			AccountList = (List<string>)info.GetValue("AccountList", typeof(List<string>));
			Statistics = (ObservableCollection<StatMoneyCommonModel>)info.GetValue("Statistics", typeof(ObservableCollection<StatMoneyCommonModel>));
		}
		
		#endregion //Конструкторы
		
		#region ISerializable Members
		
		/// <summary>
		/// Only IsRun, Name, the two lists and Statistics are saved; add, IsEdit and IsUpdate come
		/// back false after restore.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("IsRun", IsRun);
			info.AddValue("Name", Name);
			info.AddValue("CurrencyList", CurrencyList);
			info.AddValue("AccountList", AccountList);
			info.AddValue("Statistics", Statistics);
		}
		
		#endregion //ISerializable Members
	}
}
