using System.Collections.Generic;

namespace BelbeNor.Models.CandleVol
{
	/// <summary>
	/// Список совершенных сделок внутри свечи
	/// </summary>
	public interface IHorizonalVols
	{
		/// <summary>
		/// Список совершенных сделок внутри свечи
		/// </summary>
		List<IHorizontalVol> HorizontalVolumes { get; }
	}

	/// <summary>
	/// Сделка внутри свечи
	/// </summary>
	public interface IHorizontalVol
	{
		/// <summary>
		/// Признак айсберга у лимитного ордера
		/// </summary>
		bool IsIceberg { get; }

		/// <summary>
		/// Цена сделки
		/// </summary>
		double Price { get; }

		/// <summary>
		/// Объем покупки, лотов
		/// </summary>
		double VolBuy { get; }

		/// <summary>
		/// Объем продажи, лотов
		/// </summary>
		double VolSell { get; }
	}
}
