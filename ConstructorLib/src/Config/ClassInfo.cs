/*
 * Groups a class's member blocks in VarMethodList with its Constructor and CurrentChoice blocks,
 * and builds a combo-box property that offers the member blocks as choices.
 */
using System;
using System.Collections.Generic;

namespace ConstructorLib.Config
{
    [Serializable]
    public class ClassInfo
    {
        public string ClassNameCSharp { get; set; }
        public List<BlockInfo> VarMethodList { get; set; } = new List<BlockInfo>();
        public BlockInfo Constructor { get; set; }
        public BlockInfo CurrentChoice { get; set; }
        public BlockProperty ClassChangeProp { get; set; }

        /// <summary>
        /// Call this after ClassNameCSharp is set, since the key uses it. The combo gets
        /// VarMethodList itself, so blocks added later appear without calling this again.
        /// </summary>
        public void GenerateProp()
        {
            ClassChangeProp = new BlockProperty()
            {
                PropertyDisplayName = "Поле класса",
                PropertyKey = "class_change_" + ClassNameCSharp,
                PropertyInputType = (int)Helper.InputTypes.ComboBox,
                InputCollection = VarMethodList,
                RelatedClass = this
            };
        }
    }
}
