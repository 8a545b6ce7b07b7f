/*
 * Carries the outcome of one HTTP exchange, either as a result or as an error built from the
 * exception that ended the call. A WebException keeps its status enum as ErrorCode and the
 * server's reply, if any, as ResponseObject. Any other exception stores its full text as ErrorCode
 * and leaves ResponseObject null. GetResponseContent reads that reply as text.
 */
using System;
using System.IO;
using System.Net;
using cynolor.Controls.Adapters.Enums;

namespace cynolor.Controls.Adapters
{
    public class Response
    {
        public Response(Exception exception)
            : this()
        {
            if (exception is WebException)
            {
                WebException webException = (WebException)exception;

                Error = true;
                ErrorCode = webException.Status;
                ErrorMessage = webException.Message;
                ResponseObject = webException.Response;
            }
            else
            {
                Error = true;
                ErrorCode = exception.ToString();
                ErrorMessage = exception.Message;
            }
        }

        public Response()
        {

        }
        public bool Error { get; set; }
        public int HttpStatus { get; set; }
        public object ErrorCode { get; set; }
        public string ErrorMessage { get; set; }

        public object ResponseObject { get; set; }

        /// <summary>
        /// The text of the server's answer, a refusal's included.
        /// </summary>
        public static string GetResponseContent(Response response)
        {
            // A null ResponseObject throws NullReferenceException, and anything that is not a
            // WebResponse throws InvalidCastException. Disposing the reader also closes the
            // response stream.
            using (StreamReader reader = new StreamReader(((WebResponse)response.ResponseObject).GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
