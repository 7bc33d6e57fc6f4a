namespace SyvaNix.Models
{
    /// <summary>
    /// The error body of a refused request.
    /// </summary>
    public class ErrorModel
    {
        public ErrorDetail Error { get; set; }

        public class ErrorDetail
        {
            public string Message { get; set; }
        }
    }
}
