using System;

namespace CyleVia.Model.Stock
{
    /// <summary>
    /// A type class used to serialize FIX logout information
    /// </summary>
    public class Logout
    {
        /// <summary>
        /// These members hold whatever was last assigned, with no checks; unset strings stay null.
        /// </summary>
        private string _targetCompId;
        /// <summary>
        /// Defaults to DateTime.MinValue when never set, and the Kind is kept exactly as the caller
        /// gives it.
        /// </summary>
        private DateTime _updated;
        /// <summary>
        /// Free reason text, which may be null or empty.
        /// </summary>
        private string _text;
        /// <summary>
        /// Gets or sets the target company Id.
        /// </summary>
        /// <value>
        /// The target company id.
        /// </value>
        public string TargetCompID
        {
            get { return _targetCompId; }
            set { _targetCompId = value; }
        }
        /// <summary>
        /// Gets or sets the logout time.
        /// </summary>
        /// <value>
        /// The logout time.
        /// </value>
        public DateTime Updated
        {
            get { return _updated; }
            set { _updated = value; }
        }
        /// <summary>
        /// Gets or sets the FIX logout text
        /// </summary>
        /// <value>
        /// The logout text.
        /// </value>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
    }
}
