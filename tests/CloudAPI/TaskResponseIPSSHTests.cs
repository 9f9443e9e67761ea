/*
 * Checks that JSON deserialization fills TaskResponseIPSSH.IP from an "IP" property and leaves it
 * null when the property is missing, reading the value back through the base TaskResponse type.
 */
using IxmeRen.Cloud.API.Responses;
using Newtonsoft.Json;
using Xunit;

namespace MarketLine.Tests.CloudAPI
{
    public class TaskResponseIPSSHTests
    {
        [Fact]
        public void ReadsTheAddressFromJson()
        {
            TaskResponse raspuns = JsonConvert.DeserializeObject<TaskResponseIPSSH>("{\"IP\":\"127.0.0.1\"}");

            Assert.Equal("127.0.0.1", ((TaskResponseIPSSH)raspuns).IP);
            Assert.Null(JsonConvert.DeserializeObject<TaskResponseIPSSH>("{}").IP);
        }
    }
}
