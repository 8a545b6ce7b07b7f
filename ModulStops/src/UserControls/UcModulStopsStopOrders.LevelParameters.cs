/*
 * Copies one optimization parameter onto this control's stop-order level models, index by index.
 * The parameter's name decides which level property is set and which of its three value lists
 * (doubles, strings, bools) is read. Entry i of that list goes to level i. Where the list is
 * shorter than the level collection, it is padded with defaults, so after a pass it holds at least
 * one entry per level.
 */
namespace ModulStops.UserControls
{
    using System.Windows.Controls;
    using DralaTec.Model;
    using System.Windows;
    using ModulStops.Models;
    
    
    public partial class UcModulStopsStopOrders : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        
        /// <summary>
        /// Each level index is checked against every known name, so the matching branch fires once
        /// per level and the others do nothing. An empty level collection leaves both the levels
        /// and the parameter untouched.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyParameters(ParamOptimization p)
        {
            // The upward order matters for padding. With three levels and one double, i=0 applies
            // the value, i=1 finds Count 1 and appends 0, and i=2 finds Count 2 and appends again,
            // ending at Count 3.
            for (int i = 0; i < levelModels.Count; i++)
            {
                // The parameter name is compared against resource strings fetched by id. A name
                // that matches none of them changes nothing.
                if (AreStringsEqual(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3634), GetParamName(p)))
                {
                    if (p.ListDouble.Count > i)
                    {
                        // Position size is stored as an integer, so the double from the list goes
                        // through RoundToInt first. Every other double-valued setter here takes
                        // the value unchanged.
                        SetLevelPositionSize(levelModels[i], RoundToInt(p.ListDouble[i]));
                    }
                    else
                    {
                        // The appended default is not applied to this level in the same pass, so
                        // the level keeps its current value. On a later call with the same
                        // parameter, this entry exists and the 0 is applied.
                        p.ListDouble.Add(0d);
                    }
                }

                // Offset-style settings come in pairs: the amount is read from ListDouble under
                // one name, and its type is read from ListString under a separate name.
                if (AreStringsEqual(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3686), GetParamName(p)))
                {
                    if (p.ListDouble.Count > i)
                    {
                        SetLevelProfitOffset(levelModels[i], p.ListDouble[i]);
                    }
                    else
                    {
                        p.ListDouble.Add(0d);
                    }
                }

                // String-backed settings are padded with an empty string, which the type setter
                // receives only on a later pass.
                if (AreStringsEqual(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3728), GetParamName(p)))
                {
                    if (p.ListString.Count > i)
                    {
                        SetLevelProfitOffsetType(levelModels[i], p.ListString[i]);
                    }
                    else
                    {
                        p.ListString.Add("");
                    }
                }

                if (AreStringsEqual(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3776), GetParamName(p)))
                {
                    if (p.ListDouble.Count > i)
                    {
                        SetLevelSlOffset(levelModels[i], p.ListDouble[i]);
                    }
                    else
                    {
                        p.ListDouble.Add(0d);
                    }
                }

                if (AreStringsEqual(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3810), GetParamName(p)))
                {
                    if (p.ListString.Count > i)
                    {
                        SetLevelSlOffsetType(levelModels[i], p.ListString[i]);
                    }
                    else
                    {
                        p.ListString.Add("");
                    }
                }

                if (AreStringsEqual(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3850), GetParamName(p)))
                {
                    if (p.ListDouble.Count > i)
                    {
                        SetLevelSlSpread(levelModels[i], p.ListDouble[i]);
                    }
                    else
                    {
                        p.ListDouble.Add(0d);
                    }
                }

                if (AreStringsEqual(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3882), GetParamName(p)))
                {
                    if (p.ListString.Count > i)
                    {
                        SetLevelSlSpreadType(levelModels[i], p.ListString[i]);
                    }
                    else
                    {
                        p.ListString.Add("");
                    }
                }

                if (AreStringsEqual(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3920), GetParamName(p)))
                {
                    if (p.ListDouble.Count > i)
                    {
                        SetLevelTpActivationPrice(levelModels[i], p.ListDouble[i]);
                    }
                    else
                    {
                        p.ListDouble.Add(0d);
                    }
                }

                if (AreStringsEqual(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3968), GetParamName(p)))
                {
                    if (p.ListString.Count > i)
                    {
                        SetLevelTpActivationPriceType(levelModels[i], p.ListString[i]);
                    }
                    else
                    {
                        p.ListString.Add("");
                    }
                }

                // This is the only setting backed by ListBool, and it is padded with false when
                // that list is too short.
                if (AreStringsEqual(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(4022), GetParamName(p)))
                {
                    if (p.ListBool.Count > i)
                    {
                        SetLevelTpIsActivation(levelModels[i], p.ListBool[i]);
                    }
                    else
                    {
                        p.ListBool.Add(false);
                    }
                }

                if (AreStringsEqual(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(4078), GetParamName(p)))
                {
                    if (p.ListDouble.Count > i)
                    {
                        SetLevelTpOffset(levelModels[i], p.ListDouble[i]);
                    }
                    else
                    {
                        p.ListDouble.Add(0d);
                    }
                }

                if (AreStringsEqual(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(4112), GetParamName(p)))
                {
                    if (p.ListString.Count > i)
                    {
                        SetLevelTpOffsetType(levelModels[i], p.ListString[i]);
                    }
                    else
                    {
                        p.ListString.Add("");
                    }
                }

                if (AreStringsEqual(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(4152), GetParamName(p)))
                {
                    if (p.ListDouble.Count > i)
                    {
                        SetLevelTpSpread(levelModels[i], p.ListDouble[i]);
                    }
                    else
                    {
                        p.ListDouble.Add(0d);
                    }
                }

                // In the last branch, as in all others, only the list tied to the matched name can
                // grow. The other two lists of the parameter keep their incoming length.
                if (AreStringsEqual(StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(4184), GetParamName(p)))
                {
                    if (p.ListString.Count > i)
                    {
                        SetLevelTpSpreadType(levelModels[i], p.ListString[i]);
                    }
                    else
                    {
                        p.ListString.Add("");
                    }
                }
            }
        }
    }
}
