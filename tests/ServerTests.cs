/*
 * Starts the EiApiValidation scene against the test server and checks that the log holds its
 * no-error message and the server's JSON answer.
 */
using GamesPlayer;
using Xunit;

namespace GamesTests
{
    public class ServerTests : PlayerTest
    {
        [Fact]
        public void EiApiValidation_PrintsTheServersAnswer()
        {
            Player.Start("EiApiValidation");
            Run("wait 0.1");
            Assert.True(Logged("retorno sem erro"));
            Assert.True(Logged("{\"erro\":\"003\"}"));
        }
    }
}
