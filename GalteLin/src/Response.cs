using System;

namespace GalteLin
{
    /**
     * Models the Response resource.
     * Returned in an array by LORVEZO Ingestion API Action calls.
     * Note that responseType and details are readonly.
     */
    public class Response
    {
        /// <summary>
        /// Both values are only settable here, so a Response cannot change after it is built.
        /// </summary>
        public Response (ResponseType responseType, string details)
        {
            this.responseType = responseType;
            this.details = details;
        }

        public ResponseType responseType
        {
            get;
            private set;
        }

        public string details
        {
            get;
            private set;
        }

        public override string ToString ()
        {
            // Produces text such as "<Error:bad id>", and a null details gives "<Error:>".
            return "<" + responseType.ToString() + ":" + details + ">";
        }
    }
}
