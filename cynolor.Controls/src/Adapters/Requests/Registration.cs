/*
 * Builds an account registration as a PUT to accounts/{login} on the general address. Login and
 * email are required and always go into the form body, and each optional personal field is added
 * only when it has text. GetObjects returns true without looking at the response, so its value
 * says nothing about whether the server accepted the account.
 */
using System;
using System.Collections.Generic;

namespace cynolor.Controls.Adapters.Requests
{
    public class Registration : Request<bool>
    {
        private string command = "accounts";

        private readonly string _Login;

        private Dictionary<string, string> _Headers;
        private Dictionary<string, object> _BodyParameters;
        private Dictionary<string, object> _UrlParameters;
        private string _RequestMethod;

        public override string ApiUrl { get; set; }
        /// <summary>
        /// For login "user1" the target is "accounts/user1". The login is inserted as given,
        /// without escaping.
        /// </summary>
        public override string Target { get { return string.Format("{0}/{1}", command, _Login); } }

        public override Dictionary<string, string> Headers
        {
            get { return _Headers; }
            set { _Headers = value; }
        }

        public override Dictionary<string, object> BodyParameters
        {
            get { return _BodyParameters; }
            set { _BodyParameters = value; }
        }

        public override Dictionary<string, object> UrlParameters
        {
            get { return _UrlParameters; }
            set { _UrlParameters = value; }
        }

        public override bool GetObjects()
        {
            return true;
        }

        public override string RequestMethod
        {
            get { return _RequestMethod; }
            set { _RequestMethod = value; }
        }

        public Registration(string login, string email, string surname = "", string name = "", string fatherName = "", string skype = "", string phoneNumber = "")
        {
            // Both checks run before any property is set, and each throws ArgumentFormatException
            // naming the missing argument.
            if (string.IsNullOrEmpty(login))
                throw new ArgumentFormatException(this, "login");

            if (string.IsNullOrEmpty(email))
                throw new ArgumentFormatException(this, "email");

            _Login = login;

            ApiUrl = Constants.GetUrl();

            Method = Enums.RequestMethod.PUT;

            BodyParameters = new Dictionary<string, object>
                             { 
                                 { "login", login },
                                 { "email", email }                                 
                             };
            
            // Optional fields default to empty strings, and an empty value is left out of the body
            // rather than sent blank. The keys are all distinct, so Add never meets a duplicate.
            if (!string.IsNullOrEmpty(surname))
                BodyParameters.Add("surname", surname);

            if (!string.IsNullOrEmpty(name))
                BodyParameters.Add("name", name);

            if (!string.IsNullOrEmpty(fatherName))
                BodyParameters.Add("fatherName", fatherName);

            if (!string.IsNullOrEmpty(skype))
                BodyParameters.Add("skype", skype);

            if (!string.IsNullOrEmpty(phoneNumber))
                BodyParameters.Add("phoneNumber", phoneNumber);

            // Unlike the other requests here, this one also asks for a kept-alive connection.
            Headers = new Dictionary<string, string>
                      {
                          { "Connection", "keep-alive" },
                          { "Content-Type", "application/x-www-form-urlencoded" }
                      };
        }
    }
}
