using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ModulStops.UserControls
{
    public partial class UcModulStopsStopOrders : UserControl, IComponentConnector
    {
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.TbiStopLimit = (System.Windows.Controls.TabItem)target;
                    return;

                case 2:
                    this.GridStopLimit = (System.Windows.Controls.Grid)target;
                    return;

                case 3:
                    this.CmbxSlTypeCalculation = (System.Windows.Controls.ComboBox)target;
                    this.CmbxSlTypeCalculation.SelectionChanged += this.OnSlCalculationTypeChanged;
                    return;

                case 4:
                    this.TxblSlTypeCalculation = (System.Windows.Controls.TextBlock)target;
                    return;

                case 5:
                    this.CmbxSlTypePrice = (System.Windows.Controls.ComboBox)target;
                    return;

                case 6:
                    this.TxblSlTypePrice = (System.Windows.Controls.TextBlock)target;
                    return;

                case 7:
                    this.TxblSlOtstup = (System.Windows.Controls.TextBlock)target;
                    return;

                case 8:
                    this.TxbxSlOtstup = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 9:
                    this.TxblSlOtstupV = (System.Windows.Controls.TextBlock)target;
                    return;

                case 10:
                    this.CmbxSlOtstupType = (System.Windows.Controls.ComboBox)target;
                    this.CmbxSlOtstupType.SelectionChanged += this.OnSlOtstupTypeChanged;
                    return;

                case 11:
                    this.TxblSlOtstupFromEnterMoney = (System.Windows.Controls.TextBlock)target;
                    return;

                case 12:
                    this.TxbxSlOtstupFromEnterMoney = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 13:
                    this.CmbxSlTypeSpred = (System.Windows.Controls.ComboBox)target;
                    this.CmbxSlTypeSpred.SelectionChanged += this.OnSlSpredTypeChanged;
                    return;

                case 14:
                    this.TxbxSlSpred = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 15:
                    this.TxblSlSpredV = (System.Windows.Controls.TextBlock)target;
                    return;

                case 16:
                    this.TxblSlSpred = (System.Windows.Controls.TextBlock)target;
                    return;

                case 17:
                    this.TxblSlSpredMarket = (System.Windows.Controls.TextBlock)target;
                    return;

                case 18:
                    this.ChbxSlSpredMarket = (System.Windows.Controls.CheckBox)target;
                    this.ChbxSlSpredMarket.Checked += this.OnSpredUnchecked;
                    this.ChbxSlSpredMarket.Unchecked += this.OnSpredChecked;
                    return;

                case 19:
                    this.CmbxSlBreakevenType = (System.Windows.Controls.ComboBox)target;
                    this.CmbxSlBreakevenType.SelectionChanged += this.OnSlBreakevenTypeChanged;
                    return;

                case 20:
                    this.TxbxSlBreakeven = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 21:
                    this.TxblSlBreakevenV = (System.Windows.Controls.TextBlock)target;
                    return;

                case 22:
                    this.TxblSlBreakeven = (System.Windows.Controls.TextBlock)target;
                    return;

                case 23:
                    this.TxblSlBreakevenOtstup = (System.Windows.Controls.TextBlock)target;
                    return;

                case 24:
                    this.TxbxSlBreakevenOtstup = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 25:
                    this.ChbxSlIsUseTrellingStop = (System.Windows.Controls.CheckBox)target;
                    return;

                case 26:
                    this.TxblSlIsUseTrallingStop = (System.Windows.Controls.TextBlock)target;
                    return;

                case 27:
                    this.TxbxSlActivation = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 28:
                    this.TxblSlActivationV = (System.Windows.Controls.TextBlock)target;
                    return;

                case 29:
                    this.TxblSlActivation = (System.Windows.Controls.TextBlock)target;
                    return;

                case 30:
                    this.CmbxSlpActivationType = (System.Windows.Controls.ComboBox)target;
                    return;

                case 31:
                    this.CmbxSlStepType = (System.Windows.Controls.ComboBox)target;
                    return;

                case 32:
                    this.TxbxSlStep = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 33:
                    this.TxblSlStepV = (System.Windows.Controls.TextBlock)target;
                    return;

                case 34:
                    this.TxblSlStep = (System.Windows.Controls.TextBlock)target;
                    return;

                case 35:
                    this.TxbxSlOtstupMinMax = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 36:
                    this.TxblSlOtstupMinMaxV = (System.Windows.Controls.TextBlock)target;
                    return;

                case 37:
                    this.TxblSlOtstupMinMax = (System.Windows.Controls.TextBlock)target;
                    return;

                case 38:
                    this.CmbxSlOtstupMinMaxType = (System.Windows.Controls.ComboBox)target;
                    return;

                case 39:
                    this.TbiProfit = (System.Windows.Controls.TabItem)target;
                    return;

                case 40:
                    this.GridProfit = (System.Windows.Controls.Grid)target;
                    return;

                case 41:
                    this.CmbxLimitTypeCalculation = (System.Windows.Controls.ComboBox)target;
                    this.CmbxLimitTypeCalculation.SelectionChanged += this.OnLimitTypeSelectionChanged;
                    return;

                case 42:
                    this.TxblLimitTypeCalculation = (System.Windows.Controls.TextBlock)target;
                    return;

                case 43:
                    this.CmbxLimitTypePriceStrartCalculation = (System.Windows.Controls.ComboBox)target;
                    return;

                case 44:
                    this.TxblLimitTypePriceStrartCalculation = (System.Windows.Controls.TextBlock)target;
                    return;

                case 45:
                    this.CmbxLimitPriceType = (System.Windows.Controls.ComboBox)target;
                    this.CmbxLimitPriceType.SelectionChanged += this.OnStopTypePriceChanged;
                    return;

                case 46:
                    this.TxbxLimitPrice = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 47:
                    this.TxblLimitPriceV = (System.Windows.Controls.TextBlock)target;
                    return;

                case 48:
                    this.TxblLimitPrice = (System.Windows.Controls.TextBlock)target;
                    return;

                case 49:
                    this.TxblLimitFromEnterMoney = (System.Windows.Controls.TextBlock)target;
                    return;

                case 50:
                    this.TxbxLimitFromEnterMoney = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 51:
                    this.TbiTrallingProfit = (System.Windows.Controls.TabItem)target;
                    return;

                case 52:
                    this.GridTrallingProfit = (System.Windows.Controls.Grid)target;
                    return;

                case 53:
                    this.CmbxTpTypeCalculation = (System.Windows.Controls.ComboBox)target;
                    this.CmbxTpTypeCalculation.SelectionChanged += this.OnRealStopAndActivationChanged;
                    return;

                case 54:
                    this.TxblTpTypeCalculation = (System.Windows.Controls.TextBlock)target;
                    return;

                case 55:
                    this.CmbxTpTypePrice = (System.Windows.Controls.ComboBox)target;
                    return;

                case 56:
                    this.TxblTpTypePrice = (System.Windows.Controls.TextBlock)target;
                    return;

                case 57:
                    this.TxblIsActivationTpAtOnce = (System.Windows.Controls.TextBlock)target;
                    return;

                case 58:
                    this.ChbxTpIsActivationTpAtOnce = (System.Windows.Controls.CheckBox)target;
                    this.ChbxTpIsActivationTpAtOnce.Checked += this.OnTpActivationReset;
                    this.ChbxTpIsActivationTpAtOnce.Unchecked += this.OnTpCalculationTypeChanged;
                    return;

                case 59:
                    this.CmbxTpActivationPriceType = (System.Windows.Controls.ComboBox)target;
                    this.CmbxTpActivationPriceType.SelectionChanged += this.OnTpActivationTypeChanged;
                    return;

                case 60:
                    this.TxbxTpActivationPrice = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 61:
                    this.TxblTpActivationPriceV = (System.Windows.Controls.TextBlock)target;
                    return;

                case 62:
                    this.TxblTpActivationPrice = (System.Windows.Controls.TextBlock)target;
                    return;

                case 63:
                    this.TxblTpActivationFromEnterMoney = (System.Windows.Controls.TextBlock)target;
                    return;

                case 64:
                    this.TxbxTpActivationFromEnterMoney = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 65:
                    this.CmbxTpOtstupFromMinMaxType = (System.Windows.Controls.ComboBox)target;
                    this.CmbxTpOtstupFromMinMaxType.SelectionChanged += this.OnTpOffsetTypeChanged;
                    return;

                case 66:
                    this.TxbxTpOtstupFromMinMaxType = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 67:
                    this.TxblTpOtstupFromMinMaxV = (System.Windows.Controls.TextBlock)target;
                    return;

                case 68:
                    this.TxblTpOtstupFromMinMax = (System.Windows.Controls.TextBlock)target;
                    return;

                case 69:
                    this.CmbxTpSpredType = (System.Windows.Controls.ComboBox)target;
                    this.CmbxTpSpredType.SelectionChanged += this.OnTpSpredTypeChanged;
                    return;

                case 70:
                    this.TxbxTpSpred = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 71:
                    this.TxblTpSpredV = (System.Windows.Controls.TextBlock)target;
                    return;

                case 72:
                    this.TxblTpSpred = (System.Windows.Controls.TextBlock)target;
                    return;

                case 73:
                    this.TxblTpSperdIsMarketOrder = (System.Windows.Controls.TextBlock)target;
                    return;

                case 74:
                    this.ChbxTpSperdIsMarketOrder = (System.Windows.Controls.CheckBox)target;
                    return;

                case 75:
                    this.TbiAdd = (System.Windows.Controls.TabItem)target;
                    return;

                case 76:
                    this.GridAdd = (System.Windows.Controls.Grid)target;
                    return;

                case 77:
                    this.ChbxCloseTimePozAfterOpen = (System.Windows.Controls.CheckBox)target;
                    this.ChbxCloseTimePozAfterOpen.Checked += this.OnCloseTimeAfterOpenChecked;
                    this.ChbxCloseTimePozAfterOpen.Unchecked += this.OnCloseTimeAfterOpenUnchecked;
                    return;

                case 78:
                    this.TxblCloseTimePozAfterOpen1 = (System.Windows.Controls.TextBlock)target;
                    return;

                case 79:
                    this.TxbxCloseTimePozAfterOpen = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 80:
                    this.TxblCloseTimePozAfterOpen2 = (System.Windows.Controls.TextBlock)target;
                    return;

                case 81:
                    this.TbiStopManyLevel = (System.Windows.Controls.TabItem)target;
                    return;

                case 82:
                    this.GridStopManyLevel = (System.Windows.Controls.Grid)target;
                    return;

                case 83:
                    this.CmbxCalcVolPozOnLevel = (System.Windows.Controls.ComboBox)target;
                    return;

                case 84:
                    this.TxbxLevel1 = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 85:
                    this.TxbxLevel2 = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 86:
                    this.TxbxLevel3 = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 87:
                    this.TxbxLevel4 = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 88:
                    this.TxbxLevel5 = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 89:
                    this.TxbxLevel6 = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 90:
                    this.TxbxLevel7 = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 91:
                    this.TxbxLevel8 = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 92:
                    this.TxbxLevel9 = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 93:
                    this.TxbxLevel10 = (StyleAndControls.Controls.MyDitgitTexBox)target;
                    return;

                case 94:
                    this.TbiLevel1 = (System.Windows.Controls.TabItem)target;
                    return;

                case 95:
                    this.UcLevel1 = (UcManyLevelStop)target;
                    return;

                case 96:
                    this.TbiLevel2 = (System.Windows.Controls.TabItem)target;
                    return;

                case 97:
                    this.UcLevel2 = (UcManyLevelStop)target;
                    return;

                case 98:
                    this.TbiLevel3 = (System.Windows.Controls.TabItem)target;
                    return;

                case 99:
                    this.UcLevel3 = (UcManyLevelStop)target;
                    return;

                case 100:
                    this.TbiLevel4 = (System.Windows.Controls.TabItem)target;
                    return;

                case 101:
                    this.UcLevel4 = (UcManyLevelStop)target;
                    return;

                case 102:
                    this.TbiLevel5 = (System.Windows.Controls.TabItem)target;
                    return;

                case 103:
                    this.UcLevel5 = (UcManyLevelStop)target;
                    return;

                case 104:
                    this.TbiLevel6 = (System.Windows.Controls.TabItem)target;
                    return;

                case 105:
                    this.UcLevel6 = (UcManyLevelStop)target;
                    return;

                case 106:
                    this.TbiLevel7 = (System.Windows.Controls.TabItem)target;
                    return;

                case 107:
                    this.UcLevel7 = (UcManyLevelStop)target;
                    return;

                case 108:
                    this.TbiLevel8 = (System.Windows.Controls.TabItem)target;
                    return;

                case 109:
                    this.UcLevel8 = (UcManyLevelStop)target;
                    return;

                case 110:
                    this.TbiLevel9 = (System.Windows.Controls.TabItem)target;
                    return;

                case 111:
                    this.UcLevel9 = (UcManyLevelStop)target;
                    return;

                case 112:
                    this.TbiLevel10 = (System.Windows.Controls.TabItem)target;
                    return;

                case 113:
                    this.UcLevel10 = (UcManyLevelStop)target;
                    return;

                case 114:
                    this.TxblTypeStopOrder = (System.Windows.Controls.TextBlock)target;
                    return;

                case 115:
                    this.CmbxTypeStop = (System.Windows.Controls.ComboBox)target;
                    this.CmbxTypeStop.SelectionChanged += this.CmbxTypeStopSendSelectionChanged;
                    return;

                case 116:
                    this.TxblIsVirtualStop = (System.Windows.Controls.TextBlock)target;
                    return;

                case 117:
                    this.ChbxIsRealStop = (System.Windows.Controls.CheckBox)target;
                    this.ChbxIsRealStop.Checked += this.OnIsRealStopChanged;
                    this.ChbxIsRealStop.Unchecked += this.OnAddTabToggled;
                    return;

                case 118:
                    this.TxbxMinStep = (System.Windows.Controls.TextBlock)target;
                    return;

                case 119:
                    this.TxbxPrioriry = (System.Windows.Controls.TextBlock)target;
                    return;

                case 120:
                    this.CmbxPriority = (System.Windows.Controls.ComboBox)target;
                    return;

                case 121:
                    this.TxblTypeStopOrderSend = (System.Windows.Controls.TextBlock)target;
                    return;

                case 122:
                    this.CmbxTypeStopSend = (System.Windows.Controls.ComboBox)target;
                    this.CmbxTypeStopSend.SelectionChanged += this.OnStopTypeSelectionChanged;
                    return;

                case 123:
                    this.TxbxCountLevel = (System.Windows.Controls.TextBlock)target;
                    return;

                case 124:
                    this.CmbxCountLevel = (System.Windows.Controls.ComboBox)target;
                    this.CmbxCountLevel.SelectionChanged += this.OnStopSendTypeChanged;
                    return;

                case 125:
                    this.TxblHandleStop = (System.Windows.Controls.TextBlock)target;
                    return;

                case 126:
                    this.ChbxHandleStop = (System.Windows.Controls.CheckBox)target;
                    return;

                default:
                    this.contentLoaded = true;
                    break;
            }
        }
    }
}
