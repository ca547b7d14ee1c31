namespace UWebRequest
{
    /// <summary>
    /// Result of one web request: the address, HTTP status, error text and the body.
    /// </summary>
    public class UWebResponse<T>
    {
        private T responseData;

        public UWebResponse(string requestURL, long responseCode, string errorMsg, T responseData)
        {
            RequestURL = requestURL;
            ResponseCode = responseCode;
            ErrorMsg = errorMsg;
            this.responseData = responseData;
        }

        public string RequestURL { get; private set; }

        public long ResponseCode { get; private set; }

        public string ErrorMsg { get; private set; }

        /// <summary>
        /// True when the request never got an answer (no connection, timeout), so there is no
        /// HTTP status; answers with an error status are told apart by ResponseCode.
        /// </summary>
        public bool isError
        {
            get { return ResponseCode == 0; }
        }

        public T GetResponseData()
        {
            return responseData;
        }
    }
}
