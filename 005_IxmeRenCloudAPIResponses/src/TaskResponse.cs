namespace IxmeRen.Cloud.API.Responses
{
    /// <summary>
    /// Base of the cloud API's task responses; each task's response adds its own fields.
    /// </summary>
    public class TaskResponse
    {
        public TaskResponse()
        { }
    }
}
