/*
 * Serializable drop-down item that carries a common block id alongside its base data.
 */
using System;

namespace ConstructorLib.Logic
{
    [Serializable]
    public class CommonBlockDropDownList : BaseDropDownList
    {
        public string CommonBlockId { get; set; }
    }
}
