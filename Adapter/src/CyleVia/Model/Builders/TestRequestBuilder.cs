using System;

namespace CyleVia.Model.Builders
{
    /// <summary>
    /// Fills a test request with its identifier.
    /// </summary>
    public class TestRequestBuilder : BaseBuilder
    {
        #region Private fields
        private String _testRequestId;
        #endregion Private fields

        #region Public Properties
        public String TestRequestID
        {
            get { return this._testRequestId; }
            set { this._testRequestId = value; }
        }
        #endregion Public Properties

        #region Constructors
        public TestRequestBuilder()
        {
        }
        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// When TestRequestID is null, no field is written and the message gets nothing from this
        /// builder.
        /// </summary>
        public override void MainData(FixMessage msg)
        {
            if (_testRequestId != null)
                msg.Set(FixTags.TEST_REQUEST_ID, _testRequestId);
        }
        #endregion Public Methods
    }
}
