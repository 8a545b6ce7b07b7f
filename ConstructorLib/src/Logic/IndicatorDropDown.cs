/*
 * A serializable drop-down list that adds a string line number to BaseDropDownList.
 */
using static ConstructorLib.Config.Helper;
using ConstructorLib.View;
using ConstructorLib.View.Contorols;
using System;
using System.Windows.Controls;

namespace ConstructorLib.Logic
{
    [Serializable]
    public class IndicatorDropDown : BaseDropDownList
    {
        public string LineNum { get; set; }
    }
}
