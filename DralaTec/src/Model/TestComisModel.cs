/*
 * Holds three test commission settings, an int slippage and per-contract and per-lot commissions
 * as doubles, in plain properties with no change notification and no serialization interface, so
 * later changes are not announced to bindings.
 */
using System.Windows;
using System.Xml.Serialization;
using System.Security.Policy;

namespace DralaTec.Model
{
    public class TestComisModel
    {
        private int _slippage;
        private double _comissOnContract;
        private double _comissOnLot;

        public int Slippage
        {
            get { return _slippage; }
            set
            {
                _slippage = value;
            }
        }

        public double ComissOnContract
        {
            get { return _comissOnContract; }
            set
            {
                _comissOnContract = value;               
            }
        }

        public double ComissOnLot
        {
            get { return _comissOnLot; }
            set
            {
                _comissOnLot = value;              
            }
        }
    }
}
