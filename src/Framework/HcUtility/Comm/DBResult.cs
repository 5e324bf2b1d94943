namespace HcUtility.Comm
{
    /// <summary>
    /// The outcome of a database operation: whether it succeeded, the message the caller shows,
    /// and any data it hands back.
    /// </summary>
    public class DBResult
    {
        public DBResult()
        {
            Message = string.Empty;
        }

        public bool Success { get; set; }

        public string Message { get; set; }

        public object Data { get; set; }

        public void SetSuccess(string message)
        {
            Success = true;
            Message = message;
        }

        public void SetErrorInfo(string message)
        {
            Success = false;
            Message = message;
        }
    }
}
