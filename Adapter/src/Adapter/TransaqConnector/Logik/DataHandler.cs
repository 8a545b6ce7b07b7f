/*
 * Parses XML text from the connector and hands each recognized element, deserialized into its
 * model type, to the connector's translator together with the connector item and, for some kinds,
 * the level1 and level2 objects. The most recent object of each kind is kept in a public object
 * field, which the parameterless Add methods and GetResultStopOrder read back later. The Add
 * methods share the index field with ClearCollection: each call clears the list-holding fields of
 * the other slots before forwarding, then records its own slot so that slot is spared next time.
 * The remaining methods turn status strings and candle period codes into display text and
 * time-frame settings.
 */
using Adapter.TransaqConnector.Model;
using Adapter.TransaqConnector.Model.BaseTransaqCalss;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using BelbeNor;
using BelbeNor.Config;
using BelbeNor.Models;
using BelbeNor.Table;
using Candles = BelbeNor.Models.TimeFrameTransformModel.Candles;
using Security = Adapter.TransaqConnector.Model.Security;

namespace Adapter.TransaqConnector.Logik
{
	internal class DataHandler
	{
		private enum SecuritiesEnum
		{
			security,
			seccode,
			board,
			market,
			shortname,
			decimals,
			minstep,
			lotsize,
			pointCost,
			opmask,
			usercredit,
			bymarket,
			nosplit,
			immorcancel,
			cancelbalance,
			sectype
		}
		private enum SecInfoEnum
		{
			secid,
			secname,
			seccode,
			market,
			pname,
			mat_date,
			clearing_price,
			minprice,
			maxprice,
			buy_deposit,
			sell_deposit,
			bgo_c,
			bgo_nc,
			accruedint,
			coupon_value,
			coupon_date,
			coupon_period,
			facevalue,
			put_call,
			opt_type,
			lot_volume
		}
		private enum SecInfoUpdEnum
		{
			secid,
			seccode,
			market,
			minprice,
			maxprice,
			buy_deposit,
			sell_deposit,
			bgo_c,
			bgo_nc,
			bgo_buy,
			point_cost
		}
		private enum QuatationsEnem
		{
			secid,
			board,
			seccode,
			point_cost,
			open,
			bid,
			offer,
			last,
			change,
			closeprice,
			status,
			tradingstatus,
			time
		}
		private enum ClietnAccountEnum
		{
			id,
			type,
			currency,
			ml_intraday,
			ml_overnight,
			union,
			ml_restrict,
			ml_call,
			ml_close
		}
		private enum OrdersEnum
		{
			transactionid,
			orderno,
			secid,
			board,
			seccode,
			client,
			status,
			buysell,
			time,
			accepttime,
			brokerref,
			balance,
			price,
			quantity,
			hidden,
			withdrawtime,
			result
		}
		private enum AllTradesEnum
		{
			secid,
			seccode,
			tradeno,
			time,
			baord,
			price,
			quantity,
			buysell,
			openinterest,
			period
		}
		private enum StopOrdersEnum
		{
			transactionid,
			activeorderno,
			secid,
			board,
			seccode,
			client,
			buysell,
			canceller,
			alltradeno,
			validbefore,
			author,
			accepttime,
			linkedorderno,
			expadate,//Дата экспирации стоп-заявки.
			withdrawtime,
			status
		}
		private enum StopOrdersSlEnum
		{
			usecredit,
			activationprice,
			guardtime,
			brokerref,
			quantity,
			bymarket,
			orderprice
		}
		private enum StopOrdersTpEnum
		{
			activationprice,
			guardtime,
			brokerref,
			quantity,
			extremum,
			level,
			correction,
			guardspread
		}
		private enum DealsEnum
		{
			secid,
			tradeno,
			orderno,
			board,
			seccode,
			client,
			buysell,
			time,
			brokerref,
			value,
			comission,
			price,
			quantity,
			currentpos
		}
		private enum MoneyPositionEnum
		{
			client,
			market,
			register,
			asset,
			shortname,
			saldoin,
			bought,
			sold,
			saldo,
			ordbuy,
			ordbuycond,
			comission
		}
		private enum FortsMoneyEnum
		{
			client,
			market,
			shortname,
			current,
			blocked,
			free,
			varmargin
		}
		private enum SecPositionEnum
		{
			secid,
			market,
			seccode,
			register,
			client,
			shortname,
			saldoin,
			saldomin,
			bought,
			sold,
			saldo,
			ordbuy,
			ordsell
		}
		private enum FortsPositionEnum
		{
			secid,
			market,
			seccode,
			client,
			startnet,
			openbuys,
			opensells,
			totalnet,
			todaybuy,
			todaysell,
			optmargin,
			varmargin,
			expirationpos,
			usedsellspotlimit,
			sellspotlimit,
			netto,
			kgo
		}
		private enum TickEnum
		{
			secid,
			tradeno,
			tradetime,
			price,
			quantity,
			period,
			buysell,
			openinterest,
			board,
			seccode
		}

		/// <summary>
		/// Transaq_HandleData overwrites these with each parsed element. ClearCollection empties
		/// one only when it currently holds a List of the matching model type; for a single
		/// deserialized model the `as` cast gives null and nothing is cleared.
		/// </summary>
		public object SecuritiesItem;
		public object ClientAccountItem;
		public object CandlesItem;
		public object QuotationsItem;
		public object AllTradesItem;
		public object OrderItem;
		public object StopOrderTrConModelItem;
		public object DealTrConItem;
		public object MoneyPositionItem;
		public object FortsMoneyItem;
		public object SecPositionItem;
		public object FortsPostionItem;
		public object TickItem;
		/// <summary>
		/// ClearCollection treats this as slot 3 and clears it only when it holds a
		/// List&lt;CurrentParamModelTrCon&gt;.
		/// </summary>
		public object CurrentParamModelTrCon;

		/// <summary>
		/// These are dynamic, so member lookups on them are bound at run time, and a missing member
		/// surfaces as a RuntimeBinderException at the call rather than as a compile error.
		/// </summary>
		dynamic _level2;
		dynamic _level1;
		dynamic DataProvider;
		dynamic _trCon;
		dynamic _trConItem;
		/// <summary>
		/// Slot used by the last Add call. ClearCollection only knows slots 0 to 3 (deals, orders,
		/// stop orders, current parameters). Values 4 to 9 fall outside that range, so after those
		/// calls the next ClearCollection clears all four. The default of 0 spares the deal slot on
		/// the very first call.
		/// </summary>
		int index;
		/// <summary>
		/// The level and provider references are copied once here. If the connector's _level1 or
		/// _level2 field is later reassigned, these copies keep the old objects.
		/// </summary>
		public DataHandler(TransaqConnectorClass trCon, TrConItem trConItem)
		{
			DataProvider = trCon.ObjProvider;

			_trCon = trCon;
			_trConItem = trConItem;

			_level1 = trCon._level1;
			_level2 = trCon._level2;
		}

		public void Transaq_HandleData(string data)
		{
			// The using block disposes the reader even when a translator call throws partway
			// through the data.
			using (XmlReader xmlReader = XmlReader.Create(xml_cs.XmlReaderFromString(data), xml_cs.setting))
			{
				// Only element nodes are dispatched; text, end tags and other node types fall
				// through. Element names with no case below are ignored.
				while (xmlReader.Read())
					if (xmlReader.NodeType == XmlNodeType.Element)

						switch (xmlReader.Name)
						{
							case "security":
								SecuritiesItem = xml_cs.FromXmlReader<SecuritiesTrConModel>(xmlReader);
								_trCon.translator.AddSecuritiesItem(_trConItem, (SecuritiesTrConModel)SecuritiesItem, _level2, _level1);
								break;

							case "clientlimits":
								ClientAccountItem = xml_cs.FromXmlReader<ListClientAccountsTrCon>(xmlReader);
								_trCon.translator.AddClientParamItem(_trConItem, (ListClientAccountsTrCon)ClientAccountItem, _level2, _level1);
								break;

							case "candle":
								CandlesItem = xml_cs.FromXmlReader<Candles>(xmlReader);
								// The period code must be mapped first so that AddBars receives
								// candles with their interval and type already set.
								SetTypeAndIntervalTimeFrame((Candles)CandlesItem);
								_trCon.translator.AddBars(_trConItem, (Candles)CandlesItem);
								break;

							case "quotation":
								QuotationsItem = xml_cs.FromXmlReader<QuotationTrCon>(xmlReader);
								_trCon.translator.UpdateSecurity(_trConItem, (QuotationTrCon)QuotationsItem);
								break;

							case "alltrades":
								AllTradesItem = xml_cs.FromXmlReader<AllTradeTrConListModel>(xmlReader);
								_trCon.translator.AddAllTrades(_trConItem, (AllTradeTrConListModel)AllTradesItem);
								break;

							case "order":
								OrderItem = xml_cs.FromXmlReader<OrderTrCon>(xmlReader);
								_trCon.translator.AddOrders(_trConItem, (OrderTrCon)OrderItem);
								break;

							case "stoporder":
								StopOrderTrConModelItem = xml_cs.FromXmlReader<StopOrderTrConModel>(xmlReader);
								_trCon.translator.AddStop(_trConItem, (StopOrderTrConModel)StopOrderTrConModelItem);
								break;

							case "trade":
								DealTrConItem = xml_cs.FromXmlReader<DealTrCon>(xmlReader);
								_trCon.translator.AddDeal(_trConItem, (DealTrCon)DealTrConItem);
								break;

							case "money_position":
								MoneyPositionItem = xml_cs.FromXmlReader<MoneyPositionTrConModel>(xmlReader);
								_trCon.translator.AddMoneyPosition(_trConItem, (MoneyPositionTrConModel)MoneyPositionItem);
								break;

							case "forts_money":
								FortsMoneyItem = xml_cs.FromXmlReader<FortsMoneyTransaq>(xmlReader);
								_trCon.translator.AddFortsMoney(_trConItem, (FortsMoneyTransaq)FortsMoneyItem);
								break;

							case "sec_position":
								SecPositionItem = xml_cs.FromXmlReader<ListSecPositionTransaq>(xmlReader);
								_trCon.translator.AddSecPosition(_trConItem, (ListSecPositionTransaq)SecPositionItem);
								break;

							case "forts_position":
								FortsPostionItem = xml_cs.FromXmlReader<FortsPositionTrCon>(xmlReader);
								_trCon.translator.AddFortsPosition(_trConItem, (FortsPositionTrCon)FortsPostionItem);
								break;

							case "sec_info_upd":
								SecInfoUpdTransaq secInfoUpdTransaq = xml_cs.FromXmlReader<SecInfoUpdTransaq>(xmlReader);
								// This goes to the UpdateSecurity overload that takes level1 and
								// the item's server time. The result is kept in a local and not
								// stored in a field.
								_trCon.translator.UpdateSecurity(secInfoUpdTransaq, _level1, _trConItem.ServerTime);
								break;

							// These element names are recognized but deliberately do nothing.
							case "markets": break;
							case "boards": break;
							case "union": break;
							case "client": break;

							case "server_status":
								// The attribute is read before ReadElementContentAsString, because
								// that call moves the reader past the element, after which the
								// attribute is no longer available.
								_trCon.SetServerStatus(xmlReader.GetAttribute("connected"), xmlReader.ReadElementContentAsString());
								break;

							case "tick":
								TickItem = xml_cs.FromXmlReader<TickTrCon>(xmlReader);
								_trCon.translator.AddTick(_trConItem, (TickTrCon)TickItem);
								break;
						}
			}
		}

		/// <summary>
		/// Example: AddDeal followed by AddOrders. The second ClearCollection runs with index 0, so
		/// it clears the order, stop and current-parameter lists but leaves deals, and index then
		/// becomes 1.
		/// </summary>
		public void AddDeal(DealTrCon deal)
		{
			ClearCollection();
			_trCon.translator.AddDeal(_trConItem, deal);
			index = 0;
		}
		public void AddOrders(OrderTrCon order)
		{
			ClearCollection();
			_trCon.translator.AddOrders(_trConItem, order);
			index = 1;
		}
		public void AddStop(StopOrderTrConModel tmpStopOrder)
		{
			ClearCollection();
			_trCon.translator.AddStop(_trConItem, tmpStopOrder);
			index = 2;
		}

		/// <summary>
		/// Добавить,обновить список активных инструментов для торгов
		/// </summary>
		/// <param name="sec">Инструмент</param>
		/// <param name="tmpSec">Текущие параметры инструмента</param>
		private void AddCurrentParamList(ISecurity sec, CurrentParamModelTrCon tmpSec)
		{
			// Unlike the other Add methods, index is set to 3 before ClearCollection, so the
			// current-parameter slot is spared in this same call. An instrument is matched on both
			// Seccode and ClassCode.
			var avalibleInstruments = DataProvider.GetAvailableInstruments(sec);
			List<AllInstrForTrwModel> allInstrForTrwModelList = DataProvider.GetAllInstrForTrwModelList();
			index = 3;
			ClearCollection();
			//инструмент есть и в активных и в общем списке
			//Обновить поля текущих параметров
			if (allInstrForTrwModelList.Any(p => p.SecCode == tmpSec.Seccode && p.ClassCode == tmpSec.ClassCode))
			{
				Update(tmpSec, allInstrForTrwModelList);
			}
			else//инструмента нет в общем списке
			{
				AddInstrToAll(tmpSec, allInstrForTrwModelList, avalibleInstruments);
			}
		}
		private void Update(CurrentParamModelTrCon sec, List<AllInstrForTrwModel> allInstrForTrwModelList)
		{
			// Single throws InvalidOperationException if more than one entry has the same SecCode
			// and ClassCode. The caller's Any check guarantees at least one.
			AllInstrForTrwModel tmpItemAllInstr = allInstrForTrwModelList.Single(p => p.SecCode == sec.Seccode && p.ClassCode == sec.ClassCode);
			tmpItemAllInstr.CurrentParam = sec;
		}
		private void AddInstrToAll(CurrentParamModelTrCon sec, List<AllInstrForTrwModel> allInstrForTrwModelList, ObservableCollection<AvalibleInstrumentsModel> avalibleInstruments)
		{
			// Avalible compares only SecCode, not ClassCode. The FirtsColGridTrw value with empty
			// parentheses is a placeholder that every branch below overwrites.
			AllInstrForTrwModel newItem = new AllInstrForTrwModel()
			{
				Avalible = avalibleInstruments.Any(p => p.SecCode == sec.Seccode),
				ClassCode = sec.ClassCode,
				SecName = sec.Seccode,
				SecCode = sec.Seccode,
				FirtsColGridTrw = string.Format("{0} ({1})", sec.Seccode.CalcSecNameTrw(), ""),
				Decimals = 0,
				IsOption = false,
				CurrentParam = new CurrentParamModelTrCon(),
				LimitMoney = new LimitMoneyTrw()
			};
			//определить itemAllInstr.Decimals, itemAllInstr.SecName =если нет в локальной базе

			Security tmpSecurity = _level1.GetSecurity(sec.Seccode, sec.ClassCode);

			newItem.Decimals = tmpSecurity.Decimals;

			// Substring needs a Seccode of at least two characters, or it throws
			// ArgumentOutOfRangeException. Codes starting with "SU" take their name from the
			// ASSETCODE parameter.
			if (sec.Seccode.Substring(0, 2) == "SU")
			{
				newItem.SecName = ClassCodeMCT(tmpSecurity);
			}

			// SecName can only be null here when the SU branch found no ASSETCODE. For example,
			// Seccode "SU123" in class "XY" becomes "SU123(XY)".
			if (newItem.SecName == null)
			{
				newItem.SecName = sec.Seccode + "(" + sec.ClassCode + ")";
			}

			// This changes the shared level1 security itself, and it keeps the division that
			// computes StepPrice from dividing by zero or a negative lot size.
			if (tmpSecurity.LotSize <= 0)
			{
				tmpSecurity.LotSize = 1;
			}

			// Example: class "XY", code "ABC" and 2 decimals give "XY ABC(2)".
			newItem.SecClassCode = string.Format("{0} {1}({2})", sec.ClassCode, sec.Seccode, newItem.Decimals);
			string IsOption;
			if (tmpSecurity.Params.ContainsKey("OPTIONTYPE"))
			{
				IsOption = tmpSecurity.Params["OPTIONTYPE"]?.ToString();
			}
			else
			{
				IsOption = "";
			}

			// Only a present, non-null and non-empty OPTIONTYPE value marks the item as an option,
			// and that value is also shown as the label text.
			if (IsOption != "" && IsOption != null)
			{
				newItem.IsOption = true;

				string StrokeType = "";
				if (tmpSecurity.Params.ContainsKey("STRIKETYPE"))
				{
					StrokeType = tmpSecurity.Params["STRIKETYPE"].ToString();
				}

				// Only the exact text "STANDART" puts the underlying's name in front of the code.
				// Any other strike type shows the code and the option type on one line.
				if (StrokeType == "STANDART")
				{
					// This requires UNDERLYINGASSET to exist and to hold an Underlying. Otherwise
					// the indexer or the cast throws.
					Underlying Underlying = (Underlying)tmpSecurity.Params["UNDERLYINGASSET"];
					newItem.FirtsColGridTrw = $"{Underlying.Value.CalcSecNameTrw()}{sec.Seccode}{Environment.NewLine}{IsOption}";
				}
				else
				{
					newItem.FirtsColGridTrw = $"{sec.Seccode.CalcSecNameTrw()} {IsOption}";
				}
			}
			else
			{
				// A non-option shows its display name, a line break, and then the
				// class/code/decimals text built above.
				newItem.FirtsColGridTrw = $"{sec.Seccode.CalcSecNameTrw()}{Environment.NewLine}{newItem.SecClassCode}";
			}

			if (tmpSecurity.Params.ContainsKey("SETTLEDATE"))
			{
				// The parameter must hold a boxed DateTime, or the cast throws
				// InvalidCastException.
				newItem.DataTill = (DateTime)tmpSecurity.Params["SETTLEDATE"];
			}

			// The step price is divided per lot; for example, a STEPPRICEFINAL of 100 with LotSize
			// 10 gives 10.
			newItem.StepPrice = Convert.ToInt64(tmpSecurity.Long("STEPPRICEFINAL") / tmpSecurity.LotSize);

			//Обновить значения
			newItem.CurrentParam = sec;
			allInstrForTrwModelList.Add(newItem);
		}
		/// <summary>
		/// Returns the ASSETCODE parameter as text, or null when the key is absent, so the caller
		/// can fall back to code and class.
		/// </summary>
		string ClassCodeMCT(Security item)
		{
			if (item.Params.ContainsKey("ASSETCODE"))
				return item.Params["ASSETCODE"].ToString();

			return null;
		}
		/// <summary>
		/// Walks slots 0 to 3 and clears every list except the one named by index. An index outside
		/// 0 to 3 spares nothing.
		/// </summary>
		private void ClearCollection()
		{
			for (int i = 0; i < 4; i++)
			{
				if (i != index)
				{
					switch (i)
					{
						case 0: (DealTrConItem as List<DealTrCon>)?.Clear(); break;
						case 1: (OrderItem as List<OrderTrCon>)?.Clear(); break;
						case 2: (StopOrderTrConModelItem as List<StopOrderTrConModel>)?.Clear(); break;
						case 3: (CurrentParamModelTrCon as List<CurrentParamModelTrCon>)?.Clear(); break;
					}
				}
			}
		}
		public void AddAllTrades()
		{
			// This reads the connector's current _level1 rather than the cached copy. It relies on
			// AllTradesItem having been set by an earlier alltrades element.
			ISecurity sec = _trCon._level1.GetSecurity
				((AllTradeTrConListModel)AllTradesItem);

			_trCon.AllTrades.Add(sec, (AllTradeTrConListModel)AllTradesItem);
		}

		/// <summary>
		/// Unknown statuses throw an Exception that carries the status text. Stop orders use
		/// "disable", while GetStatusesOrder uses "disabled".
		/// </summary>
		public string GetStatusesStopOrder(string status)
		{
			switch (status)
			{
				case "active": return "Действует";
				case "cancelled": return "Снят";
				case "expired": return "Истек";
				case "disable": return "Неактивен"; // стоп-заявка была отменена или изменена
				case "about to activate": return "Сработал";
				case "sl_executed":
				case "tp_executed":
					return "Исполнена";
				case "forwarding":
				case "started":
				case "proposed":
				case "watching":
					return "В обработке";
				case "failed": return "Отклонена";
				default:
					{
						throw new Exception($"Не определены стаутсы (GetStatusesStopOrder(string status)) \"{status}\"");
					}
			}
		}
		/// <summary>
		/// Final and error statuses show a message and return the status unchanged. In-progress
		/// statuses return the price of the last stored stop order, not of any record passed in.
		/// Any other status is returned unchanged without a message.
		/// </summary>
		public string GetResultStopOrder(string status)
		{
			switch (status)
			{
				case "active":
				case "cancelled":
				case "expired":
				case "disable":
				case "about to activate":
				case "filed":
				case "failed":
					{
						ErrorMessages errorMessages = new ErrorMessages()
						{
							Mess = $"{_trConItem._connectorName} :Получили резуоьтат исполнения стоп заявки {status}"
						};
						errorMessages.Show();
					}
					break;

				case "forwarding":
				case "started":
				case "proposed":
				case "watching":
					// The cast requires StopOrderTrConModelItem to currently hold a
					// StopOrderTrConModel.
					return ((StopOrderTrConModel)StopOrderTrConModelItem).price.ToString();
				default:
					break;
			}

			return status;
		}
		/// <summary>
		/// Several exchange states map to the same "in processing" text. Any status not listed
		/// throws, so a new status string from the server stops the caller.
		/// </summary>
		public string GetStatusesOrder(string status)
		{
			switch (status)
			{
				case "active": return "Действует";
				case "cancelled": return "Снят";
				case "matched": return "Исполнена";
				case "denied": return "Отвергнута";
				case "removed": return "Аннулирована"; // заявка снята с торгов
				case "expired": return "Истек срок действия";
				case "rejected": return "Отклонена биржей";
				case "refused": return "Отклонена контрагентом";
				case "failed": return "Не удалось выставить";
				case "forwarding":
				case "proposed":
				case "watching":
				case "wait":
					return "В обработке";
				case "disabled": return "Временно недоступна";
				default:
					{
						throw new Exception($"Не определены стаутсы (GetStatusesOrder(string status)) \"{status}\"");
					}
			}
		}

		/// <summary>
		/// Codes "1" to "7" and "10" set only IntervalTimeFrame and leave TypeTimeFrame as it was;
		/// for example "10" gives 240. Codes "8" and "9" set Day or Week with an interval of 1. An
		/// unknown code changes nothing.
		/// </summary>
		private void SetTypeAndIntervalTimeFrame(Candles item)
		{
			switch (item.period)
			{
				case "1":
					{
						item.IntervalTimeFrame = 1;
						break;
					}
				case "2":
					{
						item.IntervalTimeFrame = 3;
						break;
					}
				case "3":
					{
						item.IntervalTimeFrame = 10;
						break;
					}
				case "4":
					{
						item.IntervalTimeFrame = 15;
						break;
					}
				case "5":
					{
						item.IntervalTimeFrame = 30;
						break;
					}
				case "6":
					{
						item.IntervalTimeFrame = 60;
						break;
					}
				case "7":
					{
						item.IntervalTimeFrame = 120;
						break;
					}
				case "10":
					{
						item.IntervalTimeFrame = 240;
						break;
					}
				case "8":
					{
						item.TypeTimeFrame = "Day";
						item.IntervalTimeFrame = 1;
						break;
					}
				case "9":
					{
						item.TypeTimeFrame = "Week";
						item.IntervalTimeFrame = 1;
						break;
					}
			}
		}

		/// <summary>
		/// This forwards the last stored money position. Index 4 lies outside ClearCollection's
		/// slots, so the following Add call clears all four lists.
		/// </summary>
		private void AddMoneyPosition()
		{
			ClearCollection();
			_trCon.translator.AddMoneyPosition(_trConItem, (MoneyPositionTrConModel)MoneyPositionItem);

			index = 4;
		}
		private void AddFortsMoney()
		{
			ClearCollection();
			_trCon.translator.AddFortsMoney(_trConItem, (FortsMoneyTransaq)FortsMoneyItem);

			index = 5;
		}
		public void AddClientAccount()
		{
			ClearCollection();
			_trCon.translator.AddClientParamItem(_trConItem, (ListClientAccountsTrCon)ClientAccountItem, _level2, _level1);

			index = 6;
		}
		/// <summary>
		/// Always returns true once the translator call completes, and sets index to 7, outside the
		/// cleared slot range.
		/// </summary>
		public bool AddPositionOnEdp(MoneyPosition money)
		{
			ClearCollection();
			_trCon.translator.AddPositionGridEdp(_trConItem, money);

			index = 7;

			return true;
		}
		private void AddSecPosition()
		{
			ClearCollection();
			_trCon.translator.AddSecPosition(_trConItem, (ListSecPositionTransaq)SecPositionItem);

			index = 8;
		}
		private void AddFortsPosition()
		{
			ClearCollection();
			_trCon.translator.AddFortsPosition(_trConItem, (FortsPositionTrCon)FortsPostionItem);

			index = 9;
		}
	}
}
