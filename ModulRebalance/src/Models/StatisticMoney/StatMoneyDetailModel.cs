using System;
using System.Runtime.Serialization;
using BelbeNor;
using BelbeNor.Table;
using System.Xml.Serialization;

namespace ModulRebalance.Models.StatisticMoney
{
	/// <summary>
	/// Детализированная статистика по организации учета по валюте
	/// </summary>
	[Serializable]
	public class StatMoneyDetailModel : ViewModelBase, ISerializable
	{
		#region Свойства
		
		/// <summary>
		/// Признак добавления
		/// </summary>
		[XmlIgnore]
		public bool Add { get; set; }
		
		/// <summary>
		/// Бумага для учета
		/// </summary>
		[XmlIgnore]
		public ISecurity Security { get; set; }
		
		/// <summary>
		/// Портфель бумаг для учета
		/// </summary>
		[XmlIgnore]
		public IPositionShares Position { get; set; }
		
		#endregion //Свойства
		
		#region Свойства Set Get

		/// <summary>
		/// Валюта учета
		/// </summary>
		private string _currency;
		public string Currency
		{
			get { return _currency; }
			set
			{
				// Strings are compared by value, so assigning an equal string raises no
				// notification.
				if (_currency != value)
				{
					_currency = value;
					RaisePropertyChanged(() => Currency);
				}
			}
		}

		/// <summary>
		/// Данные по валюте
		/// </summary>
		private StatMoneyDetailInfoModel _stat;
		/// <summary>
		/// Данные по валюте
		/// </summary>
		public StatMoneyDetailInfoModel Stat
		{
			// Created on first read, so Stat is never null and is always saved as an object.
			get { return _stat ?? (_stat = new StatMoneyDetailInfoModel()); }
			set
			{
				if (!ReferenceEquals(_stat, value))
				{
					_stat = value;
					RaisePropertyChanged(() => Stat);
				}
			}
		}
		
		#endregion //Свойства Set Get
		
		#region Конструкторы
		
		/// <summary>
		/// Конструктор для сериализации
		/// </summary>
		public StatMoneyDetailModel()
		{
		}
		
		/// <summary>
		/// Конструктор для сериализации
		/// </summary>
		public StatMoneyDetailModel(SerializationInfo info, StreamingContext context)
		{
			// The keys must match the names written in GetObjectData.
			Currency = info.GetString("Currency");
			Stat = (StatMoneyDetailInfoModel)info.GetValue("Stat", typeof(StatMoneyDetailInfoModel));
		}
		
		#endregion //Конструкторы
		
		#region ISerializable Members
		
		/// <summary>
		/// Add, Security and Position are not saved; after restore they are false and null until
		/// set again.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Currency", Currency);
			info.AddValue("Stat", Stat);
		}
		
		#endregion //ISerializable Members
	}
}
