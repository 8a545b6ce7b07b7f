/*
 * Serializable drop-down entry with a description defaulting to "-" and a nested list of child
 * entries.
 */
using System;
using System.Collections.Generic;

namespace ConstructorLib.Logic
{
    [Serializable]
    public class FinInfoDropDownList : BaseDropDownList
    {
        public string Desc { get; set; } = "-";

        public List<FinInfoDropDownList> InnerLevel { get; set; }
    }
}
