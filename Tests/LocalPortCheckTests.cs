/*
 * Runs the LocalPortCheck program's entry point in-process and checks its result: a port above a
 * taken one, or -1 without arguments.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Xunit;

namespace Tests
{
    public class LocalPortCheckTests
    {
        private static int RunMain(params string[] args)
        {
            // The cast expects an entry point that takes string[] and returns int.
            return (int)Assembly.Load("LocalPortCheck").EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void PassesOverAPortThatIsListenedOn()
        {
            // Port 0 lets the system pick a free port for the test to occupy.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var taken = ((IPEndPoint)listener.LocalEndpoint).Port;
                Assert.True(RunMain(taken.ToString()) > taken);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void NoArgumentGivesMinusOne()
        {
            Assert.Equal(-1, RunMain());
        }
    }
}
