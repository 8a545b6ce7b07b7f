/*
 * Decides whether an instrument's history or ticks need loading by checking three subscription
 * lists, and when a load is needed it sets up a delegate on the terminal that does the work. A
 * request resolves a symbol to an ISecurity, runs the subscription checks, then sets the
 * terminal's flags and HistoryLoadingProcess. The terminal's DownloadProcessIsRun flag is shared
 * state: once it is set, IsLoadHistory refuses new loads until the delegate clears it. Tick
 * subscriptions expire five minutes after the last IsLoadTick call through a per-entry timer. The
 * supplies path asks the InstrumentsDataInDB table through DbTerminal instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Adapter.SuppliesData;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;

namespace Adapter.Logic.LogicServerHistory
{
    public class QouteSubscribe
    {
        /// <summary>
        /// None of these public lists has an initializer, so a caller must assign them before using
        /// any check method, or the Find calls throw NullReferenceException.
        /// </summary>
        public List<string> ColSubscribeQuote;
        public List<InstrumentsTicks> ColInstrumentTick;
        public List<InstrumentTimeFrameSubscribe> ColInstrumentTimeFrame;
        public ObservableCollection<Candles> CandlesItems;
        public List<ISecurity> Securities;


        /// <summary>
        /// List.Find returns null when no item matches, so comparing the result with
        /// default(string) tells whether the symbol was found.
        /// </summary>
        public bool CheckSubscribeQuote(string symbol)
        {
            if (ColSubscribeQuote.Find(e => e == symbol) == default(string))
            {
                return false;
            }
            return true;
        }

        public bool CheckSubscribeTick(ISecurity sec)
        {
            if (ColInstrumentTick.Find(e => e.Sec == sec) == default(object))
            {
                return false;
            }
            return true;
        }

        public bool CheckGetHistory(ISecurity sec, int timeFrame, string typeTimeFrame)
        {
            if (ColInstrumentTimeFrame.Find(e => e.Sec == sec && e.TimeFrame == timeFrame && e.TypeTimeFrame == typeTimeFrame) == default(object))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Units differ by type: Minute returns the count unchanged, while Day gives seconds. For
        /// example, 2 Day gives 172800. Any other type gives 0.
        /// </summary>
        public int GetTimeFrameFromDicTrCon(int timeFrame, string typeTimeFrame)
        {
            if (typeTimeFrame == "Minute")
            {
                return timeFrame;
            }
            if (typeTimeFrame == "Day")
            {
                return timeFrame * 24 * 60 * 60;
            }
            return default;
        }

        /// <summary>
        /// Gives the result in seconds. For example, 5 Minute gives 300 and 1 Day gives 86400. An
        /// unknown type gives 0. Above 24855 days the product no longer fits in an int.
        /// </summary>
        public int GetTimeFrameFromDic(int timeFrame, string typeTimeFrame)
        {
            if (typeTimeFrame == "Minute")
            {
                return timeFrame * 60;
            }
            if (typeTimeFrame == "Second")
            {
                return timeFrame;
            }
            if (typeTimeFrame == "Day")
            {
                return timeFrame * 24 * 60 * 60;
            }
            return default;
        }


        public bool IsLoadHistory(string instr, int timeFrame, string typeTimeFrame, AbstractTerminal terminal)
        {
            // An active download blocks a new one, so only one history load runs at a time on each
            // terminal.
            if (terminal.DownloadProcessIsRun) return false;
            var sec = Securities.Find(e => e.Symbol == instr);
            if (sec == default(ISecurity) && terminal is IbTws.IbTwsClass)
            {
                var t = (terminal as IbTws.IbTwsClass);
                sec = t.DataTws.CurrentList.Find(e => e.Symbol == instr);
            }

            if (sec == default(ISecurity))
            {
                return false;
            }

            if (CheckSubscribeQuote(instr))
            {
                return true;
            }


            // When no entry matches this timeframe, the method reports success without scheduling
            // any load.
            if (!CheckGetHistory(sec, timeFrame, typeTimeFrame))
            {
                return true;
            }


            if (CheckSubscribeTick(sec))
            {
                return true;
            }

            // Setting DownloadProcessIsRun here, before the delegate exists, makes a second call
            // return false right away.
            terminal.HisBoolLoader = true;
            terminal.AddOnePriceQuote(sec);
            terminal.DownloadProcessIsRun = true;
            terminal.HistoryLoadingProcess = () =>
              {

                  var tickArrive = 0;
                  var loadedAmount = 0d;

                  // In a do-while loop, continue jumps to the disposal check, so a failed
                  // connection is retried until the terminal starts disposing.
                  do
                  {
                      if (!DbTerminal.OpenDbConnection()) continue;
                      DbTerminal.InsertLastTick(sec);
                      // int.Parse throws FormatException unless the symbol is numeric. The start
                      // date is parsed with the current culture. The loop ends only when
                      // GetLastTick returns 3; then the wait handle is signalled and the flag is
                      // cleared. If disposal ends the loop first, the flag stays set.
                      if (terminal.GetLastTick(sec, int.Parse(instr), DateTime.Parse("01.01.2000"), DateTime.Now, ref tickArrive, ref loadedAmount) == 3)
                      {
                          terminal.WaitHandleHistory.Set();
                          terminal.DownloadProcessIsRun = false;
                          break;
                      };

                  } while (!terminal.MyDisposed.IsDisposing);

              };

            return true;
        }





        public bool IsLoadTick(string instr)
        {
            var sec = Securities.Find(e => e.Symbol == instr);
            if (sec == default(ISecurity) && this is IbTws.IbTwsClass)
            {
                var t = (this as IbTws.IbTwsClass);
                sec = t.DataTws.CurrentList.Find(e => e.Symbol == instr);
            }
            if (sec == default(ISecurity))
            {
                return false;
            }

            // When no tick subscription exists, the method returns true without touching candles
            // or timers.
            if (!CheckSubscribeTick(sec))
            {
                return true;
            }

            // GetTimeFrameFromDic(1, "Minute") is 60, so only the one-minute candle series for the
            // symbol have their Stream cleared.
            var instrCandlesItem = CandlesItems.Where(e => e.Security == instr && e.TimeFrame == GetTimeFrameFromDic(1, "Minute"));
            foreach (var item in instrCandlesItem)
            {
                item.Stream = null;
            }

            var tr = ColInstrumentTick.Find(e => e.Sec == sec);
            if (tr.TimerUnsubscribeTick != null)
            {
                tr.TimerUnsubscribeTick.Stop();
                tr.TimerUnsubscribeTick.Dispose();
            }
            // Replacing any running timer restarts the countdown, so each call gives the
            // subscription another 300000 ms, which is five minutes.
            tr.TimerUnsubscribeTick = null;
            tr.TimerUnsubscribeTick = new System.Timers.Timer(300000);
            tr.TimerUnsubscribeTick.AutoReset = true;
            // The handler first turns its own timer off and then removes the entry, so the removal
            // happens once even though AutoReset is true.
            tr.TimerUnsubscribeTick.Elapsed += (s, u) =>
            {
                tr.TimerUnsubscribeTick.Enabled = false;
                ColInstrumentTick.Remove(tr);
                tr.TimerUnsubscribeTick.Stop();
                tr.TimerUnsubscribeTick.Dispose();
                tr.TimerUnsubscribeTick = null;
            };
            tr.TimerUnsubscribeTick.Enabled = true;


            return true;
        }

        public long GetLastIndex(ISecurity sec)
        {
            return 0;
        }

        public bool IsLoadHistoryFromSupplies(string instr, int timeFrame, string typeTimeFrame, AbstractSuppliesData terminal)
        {
            // CheckGetHistoryFromSupplies is true only when no rows match. In that case nothing is
            // loaded and true is returned.
            if (CheckGetHistoryFromSupplies(instr, timeFrame, typeTimeFrame))
            {
                return true;
            }


            String strSql1 = string.Format($" select distinct SecurityCompanyId, SecurityId, Schema, DataType, TimeFrame, Symbol ");
            strSql1 += $" from [dbo].[InstrumentsDataInDB] ";
            strSql1 += " where ";
            // Single quotes are doubled so that the symbol and type stay inside their SQL string
            // literals. The timeframe goes in as a plain integer.
            strSql1 += $" Symbol='{(instr ?? string.Empty).Replace("'", "''")}' and TimeFrame={timeFrame} and DataType='{(typeTimeFrame ?? string.Empty).Replace("'", "''")}' ";

            dynamic ltfs = DbTerminal.GetContentTable(strSql1);
            // Only the first row counts: it sets the progress view and the flag, then the method
            // returns. No rows means false.
            foreach (var item in ltfs)
            {
                terminal.UpdateDownloadProgressView(1, 0, 1, 0);

                terminal.DownloadProcessIsRun = true;
                // This delegate loads nothing. It only clears the busy flag and resets the
                // progress view when the terminal runs it.
                terminal.HistoryLoadingProcess =
                    () =>
                    {
                        terminal.DownloadProcessIsRun = false;
                        terminal.UpdateDownloadProgressView();
                    };




                return true;
            }
            return false;
        }


        public bool CheckGetHistoryFromSupplies(string sec, int timeFrame, string typeTimeFrame)
        {
            String resultSqlGetCheck = $" select distinct Symbol ";
            resultSqlGetCheck += $" from [dbo].[InstrumentsDataInDB] ";
            resultSqlGetCheck += " where ";
            resultSqlGetCheck += $" Symbol='{(sec ?? string.Empty).Replace("'", "''")}' and TimeFrame={timeFrame} and DataType='{(typeTimeFrame ?? string.Empty).Replace("'", "''")}' ";

            dynamic ltfs = DbTerminal.GetContentTable(resultSqlGetCheck);

            // The dynamic result is cast to IEnumerable and copied into a list so that its rows
            // can be counted.
            var tber = ((System.Collections.IEnumerable)ltfs).Cast<object>().ToList();
            // The result is reversed compared with the name: an empty result gives true and any
            // match gives false.
            if (tber.Count==0)
            {
                return true;
            }            

            return false;
        }


        public bool CheckSubscribeTickFromSupplies(string symbol)
        {
            return false;
        }
    }
}
