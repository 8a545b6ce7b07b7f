/*
 * Models a tree of named groups: each SourcesForTestModel holds a key, a name, child groups of its
 * own type and a list of Entry leaves, each with its own key, name and IsUse flag. Neither
 * constructor fills anything, so SubGroups and Entries stay null until assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace BelbeNor.Models.Model
{
    [Serializable]
    public class SourcesForTestModel : ISerializable
    {
        private String _key, _name;
        private IList<SourcesForTestModel> _subGroups;
        private IList<Entry> _entries;

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Both list setters keep the instance they are given rather than copying it.
        /// </summary>
        public IList<SourcesForTestModel> SubGroups
        {
            get { return _subGroups; }
            set
            {
                _subGroups = value;
            }
        }

        public IList<Entry> Entries
        {
            get { return _entries; }
            set
            {
                _entries = value;
            }
        }

        #region Non visible items
        /// <summary>
        /// Always returns null, whatever the group holds, so a reader of Items never sees its
        /// sub-groups or entries.
        /// </summary>
        public IList<object> Items
        {
            get { return null; }
        }

        #endregion


        #region ctor

        public SourcesForTestModel()
        {
            
        }

        #endregion

        #region ISerialization

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
           
        }
        #endregion
    }

    /// <summary>
    /// Unlike the group class, Entry derives from ViewModelBase, and its setters only store the
    /// value.
    /// </summary>
    [Serializable]
    public class Entry : ViewModelBase, ISerializable
    {
        private String _key, _name;
        private bool _isUse;

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public bool IsUse
        {
            get { return _isUse; }
            set
            {
                _isUse = value;
             
            }
        }

        #region ctor

        public Entry()
        {
            
        }

        #endregion
        #region ISerialization

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
           
        }
        #endregion
    }
}
