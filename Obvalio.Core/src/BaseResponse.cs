namespace Obvalio.Core
{
    /// <summary>
    /// Outcome of an operation: success flag, message, and the result object.
    /// </summary>
    public class BaseResponse
    {
        public bool ISuccess { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }

        public void ResponseSuccess()
        {
            ISuccess = true;
        }

        public void ResponseError(string message)
        {
            ISuccess = false;
            Message = message;
        }
    }
}
