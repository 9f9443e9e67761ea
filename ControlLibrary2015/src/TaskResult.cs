namespace ControlLibrary2015
{
    /// <summary>
    /// The result of an operation: failed unless it says otherwise, with a message for the user.
    /// </summary>
    public class TaskResult
    {
        public TaskResult()
        { }

        public TaskResult(string message)
        {
            Message = message;
        }

        public TaskResult(bool success)
        {
            Success = success;
        }

        public bool Success { get; set; }
        public string Message { get; set; } = "";
    }
}
