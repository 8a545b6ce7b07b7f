/*
 * Serializable drop-down entry that adds an integer DataType and IsLinesIndicators, true by
 * default.
 */
using System;

namespace ConstructorLib.Logic
{
    [Serializable]
    public class FieldDropDownList : BaseDropDownList
    {
        public int DataType { get; set; }

        public bool IsLinesIndicators { get; set; } = true;
    }
}
