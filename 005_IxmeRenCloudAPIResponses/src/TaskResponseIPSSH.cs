/*
 * Extends TaskResponse so a task response also carries an IP string.
 */
namespace IxmeRen.Cloud.API.Responses
{
    public class TaskResponseIPSSH : TaskResponse
    {
        public string IP { get; set; }
        public TaskResponseIPSSH() : base()
        { }
    }
}
