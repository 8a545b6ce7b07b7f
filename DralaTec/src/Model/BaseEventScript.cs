/*
 * Carries requests from robot scripts to whichever code subscribes to its events, passing a
 * parameter object and the robot model, or a symbol and class code for trade history. Each Raise_
 * method checks for a subscriber before invoking, and the value-returning ones fall back to a
 * default when none is attached.
 */
using System.Collections.Generic;
using BelbeNor.Models;
using TimeFrameTransformModel = BelbeNor.Models.TimeFrameTransformModel;

namespace DralaTec.Model
{
    public class BaseEventScript
    {
        public delegate void SomethingHappened(InnerClassForTranslateParam something, BaseRobotModel robot);

        public delegate IEnumerable<CfgCalcModel> GetIEnumerable(InnerClassForTranslateParam something,
            BaseRobotModel robot);

        public delegate double GetDouble(InnerClassForTranslateParam something,
            BaseRobotModel robot);

        public delegate int GetInt(InnerClassForTranslateParam something,
            BaseRobotModel robot);

        public delegate List<TimeFrameTransformModel.CandleModel> GetAllTrades(string symbol, string classcode);

        public event SomethingHappened OnSomething;

        public void Raise_OnSomething(InnerClassForTranslateParam something, BaseRobotModel robot)
        {
            // Nothing happens when no handler is attached.
            if (OnSomething != null)
                OnSomething(something, robot);
        }

        public event GetIEnumerable OnGetInemrable;

        public void Raise_OnGetInemrable(InnerClassForTranslateParam something, BaseRobotModel robot)
        {
            if (OnGetInemrable != null)
                OnGetInemrable(something, robot);
        }

        public event GetDouble OnGetDouble;

        public double Raise_OnGetDouble(InnerClassForTranslateParam something, BaseRobotModel robot)
        {
            // With no handler the result is 0, which looks the same as a handler returning 0; with
            // several handlers only the last one's value is returned.
            return OnGetDouble != null ? OnGetDouble(something, robot) : 0;
        }

        public event GetInt OnGetInt;

        public int Raise_OnGetInt(InnerClassForTranslateParam something, BaseRobotModel robot)
        {
            return OnGetInt != null ? OnGetInt(something, robot) : 0;
        }

        public event GetAllTrades OnGetAllTrades;

        public List<TimeFrameTransformModel.CandleModel> Raise_OnGetAllTrades(string symbol, string classCode)
        {
            // Without a handler an empty list is returned rather than null, so callers can iterate
            // the result directly.
            return OnGetAllTrades != null ? OnGetAllTrades(symbol, classCode) : new List<TimeFrameTransformModel.CandleModel>();
        }
    }
}
