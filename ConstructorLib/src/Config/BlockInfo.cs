/*
 * Describes one constructor block as a data object and can copy it. The default constructor seeds
 * a fresh description and a one-entry property list. GetObjectData and the serialization
 * constructor write and read the same seven named values. DeepCloneBlockInfo does a
 * BinaryFormatter round trip through memory, so every object reachable from the block is copied,
 * including its arguments, properties, class info and that class's member lists. It then restores
 * the one reference the serializer skips.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace ConstructorLib.Config
{
    /// <summary>
    /// Базовый блок
    /// <para>
    /// BlockBaseInfo - описание блока
    /// </para>
    /// <para>
    /// Arguments - аргументы блока
    /// </para>
    /// <para>
    /// Id - идентификатор блока
    /// </para>
    /// <para>
    /// BlockType - ConstructorLib.Config.Helper.BlockType
    /// </para>
    /// <para>
    /// Category - ConstructorLib.Config.Helper.CategoryType
    /// </para>
    /// </summary>
    [Serializable]
    public class BlockInfo : ISerializable
    {
        /// <summary>
        /// Every setter in this class compares before it assigns. For the list and object
        /// properties this is a reference comparison, so assigning an equal but distinct list still
        /// replaces the field.
        /// </summary>
        private List<BlockProperty> _blockProps;
        public List<BlockProperty> BlockProps
        {
            get
            {
                return _blockProps;
            }
            set
            {
                if (_blockProps != value)
                {
                    _blockProps = value;
                }
            }
        }

        private List<Argument> _arguments;
        public List<Argument> Arguments
        {
            get
            {
                return _arguments;
            }
            set
            {
                if (_arguments != value)
                {
                    _arguments = value;
                }
            }
        }

        private BlockBaseInformation _blockBaseInfo;
        public BlockBaseInformation BlockBaseInfo
        {
            get
            {
                return _blockBaseInfo;
            }
            set
            {
                if (_blockBaseInfo != value)
                {
                    _blockBaseInfo = value;
                }
            }
        }
        private ClassInfo _classInfo;
        public ClassInfo ClassInfo
        {
            get
            {
                return _classInfo;
            }
            set
            {
                if (_classInfo != value)
                {
                    _classInfo = value;
                }
            }
        }

        private int _category;
        public int Category
        {
            get
            {
                return _category;
            }
            set
            {
                if (_category != value)
                {
                    _category = value;
                }
            }
        }

        private int _blockType;
        public int BlockType
        {
            get
            {
                return _blockType;
            }
            set
            {
                if (_blockType != value)
                {
                    _blockType = value;
                }
            }
        }

        private string _id;
        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    _id = value;
                }
            }
        }


        /// <summary>
        /// Arguments, ClassInfo and Id stay null here. The serialization constructor does not run
        /// this one, so a deserialized block takes BlockProps from the stream, not from
        /// GetBaseProps.
        /// </summary>
        public BlockInfo()
        {
            BlockProps = GetBaseProps();
            BlockBaseInfo = new BlockBaseInformation();
        }

        /// <summary>
        /// generated
        /// </summary>
        public BlockInfo(SerializationInfo info, StreamingContext context)
        {
            // Each key read here must match one written in GetObjectData. GetValue throws
            // SerializationException for a missing key, so adding or renaming a field means
            // changing both methods together.
            Arguments = (List<Argument>)info.GetValue(nameof(Arguments), typeof(List<Argument>));
            BlockProps = (List<BlockProperty>)info.GetValue(nameof(BlockProps), typeof(List<BlockProperty>));
            BlockBaseInfo = (BlockBaseInformation)info.GetValue(nameof(BlockBaseInfo), typeof(BlockBaseInformation));
            Category = (int)info.GetValue(nameof(Category), typeof(int));
            BlockType = (int)info.GetValue(nameof(BlockType), typeof(int));
            Id = (string)info.GetValue(nameof(Id), typeof(string));
            ClassInfo = (ClassInfo)info.GetValue(nameof(ClassInfo), typeof(ClassInfo));
        }

        /// <summary>
        /// generated
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Keys come from nameof, so renaming a property changes its key, and data saved under
            // the old name can no longer be read back.
            info.AddValue(nameof(Arguments), Arguments);
            info.AddValue(nameof(BlockProps), BlockProps);
            info.AddValue(nameof(BlockBaseInfo), BlockBaseInfo);
            info.AddValue(nameof(Category), Category);
            info.AddValue(nameof(BlockType), BlockType);
            info.AddValue(nameof(Id), Id);
            info.AddValue(nameof(ClassInfo), ClassInfo);
        }

        /// <summary>
        /// Returns a new list on every call, so blocks never share one. The single entry has key
        /// "desc" and input type 0, which is TextBox in Helper.InputTypes.
        /// </summary>
        public static List<BlockProperty> GetBaseProps()
        {
            return new List<BlockProperty>()
            {
                new BlockProperty()
                {
                    PropertyKey = "desc",
                    PropertyDisplayName = "Описание",
                    PropertyInputType = 0,
                }
            };
        }

        public static BlockInfo DeepCloneBlockInfo(BlockInfo obj)
        {
            if (obj == null)
                return null;

            var source = obj;
            object retVal;
            using (var memStream = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();
                // Serialize throws if any reachable object is not marked serializable, including
                // whatever sits in an InputCollection. Members marked NonSerialized are left out,
                // so the clone starts with no PropertyChanged subscribers.
                binaryFormatter.Serialize(memStream, source);

                memStream.Position = 0;
                // RelatedDeclareVar is non-serialized and comes back null, so the next line puts
                // back the source's reference. The clone shares that block rather than owning a
                // copy of it.
                retVal = binaryFormatter.Deserialize(memStream);
                ((BlockInfo)retVal).BlockBaseInfo.RelatedDeclareVar = obj.BlockBaseInfo.RelatedDeclareVar;
            }
            return (BlockInfo)retVal;
        }
    }
}
