/*
 * A serializable pair of strings: a value name and its display text.
 */
using System;

namespace ConstructorLib.Logic
{
    [Serializable]
    public class BaseDropDownList
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
    }
}
