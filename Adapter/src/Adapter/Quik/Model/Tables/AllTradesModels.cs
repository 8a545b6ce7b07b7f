/*
 * Holds one trade as mutable properties, each a plain get/set over its own backing field with no
 * validation or conversion, and exposes the record through ITick.
 */
using System;
using BelbeNor.Table;

namespace Adapter.Quik.Model.Tables;

public class AllTradesModels : ITick
{
    private long _tradeNum;

    public long TradeNum
    {
        get { return _tradeNum; }
        set { _tradeNum = value; }
    }

    private DateTime _tradeDateTime;

    public DateTime TradeDateTime
    {
        get { return _tradeDateTime; }
        set { _tradeDateTime = value; }
    }

    private string _seccode;

    public string Seccode
    {
        get { return _seccode; }
        set { _seccode = value; }
    }

    private string _classCode;

    public string ClassCode
    {
        get { return _classCode; }
        set { _classCode = value; }
    }

    private double _price;

    public double Price
    {
        get { return _price; }
        set { _price = value; }
    }

    private double _qty;

    public double Qty
    {
        get { return _qty; }
        set { _qty = value; }
    }

    /// <summary>
    /// Unlike the double-typed Price, Qty and Volume, this is an int, so any fractional source
    /// value must be converted before it is assigned.
    /// </summary>
    private int _oi;

    public int Oi
    {
        get { return _oi; }
        set { _oi = value; }
    }

    private double _volume;

    public double Volume
    {
        get { return _volume; }
        set { _volume = value; }
    }

    /// <summary>
    /// Held as a single char, and the setter takes any character as given.
    /// </summary>
    private char _buySell;

    public char BuySell
    {
        get { return _buySell; }
        set { _buySell = value; }
    }
}
