/*
 * Checks how ValidateLicense reports a refusal, an HTTP error and an unreachable server. The
 * checks run against LicenseServer.Program, which is started once on a loopback port in a
 * background thread shared by every test.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using EvmeFen.License.Client;
using EvmeFen.License.Client.Model;
using Xunit;

namespace Security.Tests
{
    public class LicenseControllerTests
    {
        /// <summary>
        /// Binding to port zero lets the system pick a free port, which is read back and released
        /// for the caller.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static readonly string Server = StartServer();

        private static string StartServer()
        {
            string address = "http://127.0.0.1:" + FreePort() + "/";
            new Thread(() => LicenseServer.Program.Main(new[] { address })) { IsBackground = true }.Start();
            // The pause gives the listener time to start before the first request arrives.
            Thread.Sleep(500);
            return address;
        }

        [Fact]
        public void RefusalComesBackAsErrorWithTheServersMessage()
        {
            ValidateLicenseResult result = LicenseController.ValidateLicense(Server, "validate", "POS01", "M1", "Till1", "KEY-9");
            Assert.Equal(enumlicenseState.Error, result.LicenseState);
            Assert.Equal("Licence refused: product POS01, machine M1, licence key 'KEY-9'", result.errorMessage);
            Assert.Equal(DateTime.MinValue, result.ExpiryDate);
        }

        [Fact]
        public void HttpFailureComesBackAsErrorWithTheReason()
        {
            // An empty product code makes the server answer 400, whose reason phrase becomes the
            // error message.
            ValidateLicenseResult result = LicenseController.ValidateLicense(Server, "validate", "", "M1", "Till1");
            Assert.Equal(enumlicenseState.Error, result.LicenseState);
            Assert.Equal("Bad Request", result.errorMessage);
        }

        [Fact]
        public void NothingListeningThrowsToTheCaller()
        {
            // With nothing listening, the failure is expected as an exception rather than an Error
            // result.
            Assert.ThrowsAny<Exception>(() => LicenseController.ValidateLicense("http://127.0.0.1:" + FreePort() + "/", "validate", "POS01", "M1", "Till1"));
        }
    }
}
