/*
 * Tests how ServiceProxy.ClientFactory handles the user token for a WCF contract, and how
 * ComputerSystem builds its device ids. Proxy wires the token, login and service handlers into a
 * proxy. TokenSent reads the "Token" header that a created client carries, so the tests can see
 * which token, if any, was attached. FixedPC replaces every hardware id with a fixed string and
 * counts CPU reads, so the device id can be compared with fixed expected values and checked for
 * caching.
 */
namespace Sellaza.Epayment.Tests
{
    using System;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading.Tasks;
    using Sellaza.Epayment.Common.Module;
    using Xunit;

    public class CommonModuleTests
    {
        /// <summary>
        /// WCF can build a channel only for an interface marked as a service contract, so
        /// ClientFactory needs this attribute here.
        /// </summary>
        [ServiceContract]
        public interface IPingService
        {
            [OperationContract]
            string Ping();
        }

        /// <summary>
        /// Fixed ids make UniqueDeviceId repeatable. CpuReads shows how often the hardware text is
        /// read.
        /// </summary>
        private class FixedPC : ComputerSystem
        {
            public int CpuReads;
            public override string Title { get { return "test"; } }
            public override string CPUId { get { CpuReads++; return "cpu1"; } }
            public override string BiosId { get { return "bios1"; } }
            public override string DiskId { get { return "disk1"; } }
            public override string MotherboardId { get { return "board1"; } }
            public override string VideoControllerId { get { return "video1"; } }
            public override string VideoControllerIdOld { get { return "videoOld1"; } }
            public override string NetworkCardId { get { return "mac1"; } }
            public override string LocalInstallId { get { return "install1"; } }
        }

        /// <summary>
        /// Casts the client's Methods to IClientChannel and looks for a header named "Token" on its
        /// remote address. It returns null when no such header exists, so a missing token and an
        /// empty one can be told apart.
        /// </summary>
        private static string TokenSent(Sellaza.Epayment.Common.Communication.ServiceClient<IPingService> client)
        {
            var header = ((IClientChannel)client.Methods).RemoteAddress.Headers.SingleOrDefault(h => h.Name == "Token");
            return header == null ? null : header.GetValue<string>();
        }

        /// <summary>
        /// TokenHandler is asked for the current token on each call, and LoginHandler wraps the
        /// login result in a completed task. ServiceHandler maps each module path to settings built
        /// from "basic" and an address under localhost.
        /// </summary>
        private static ServiceProxy Proxy(Func<UserToken> token, Func<UserToken> login)
        {
            return new ServiceProxy
            {
                TokenHandler = () => token(),
                LoginHandler = () => Task.FromResult(login()),
                ServiceHandler = module => new ServiceSettings("basic", "http://localhost/" + module),
            };
        }

        [Fact]
        public async Task ClientFactoryRenewsAValidTokenAndLogsInAgainOnceItHasExpired()
        {
            // The token is 5 minutes old and has an ExpirationWait of 20, so it is still valid.
            // The asserts below expect it to be sent as it is, with no login, and its TimeStamp to
            // be moved up to now.
            var current = new UserToken { Token = "t1", TimeStamp = DateTime.Now.AddMinutes(-5), ExpirationWait = 20 };
            int logins = 0;
            var proxy = Proxy(() => current, () => { logins++; return current = new UserToken { Token = "t2", TimeStamp = DateTime.Now, ExpirationWait = 20 }; });

            var client = await proxy.ClientFactory<IPingService>("Payments/PaymentService.svc");
            Assert.Equal("t1", TokenSent(client));
            Assert.Equal(0, logins);
            Assert.True(DateTime.Now - current.TimeStamp < TimeSpan.FromMinutes(1));

            // At 21 minutes the token's age is past the wait of 20, so the next client must come
            // after exactly one login and carry the new token "t2".
            current.TimeStamp = DateTime.Now.AddMinutes(-21);
            client = await proxy.ClientFactory<IPingService>("Payments/PaymentService.svc");
            Assert.Equal(1, logins);
            Assert.Equal("t2", TokenSent(client));
        }

        [Fact]
        public async Task ClientFactoryRefusesAnEmptyTokenAndReachesTheLoginServiceWithoutOne()
        {
            // An empty token is refused for an ordinary service, but the SystemAccess login
            // service is still reached with no Token header. A proxy without a LoginHandler fails
            // with a message of its own.
            var proxy = Proxy(() => new UserToken { Token = "", TimeStamp = DateTime.Now, ExpirationWait = 20 }, () => new UserToken());

            var error = await Assert.ThrowsAsync<Exception>(() => proxy.ClientFactory<IPingService>("Payments/PaymentService.svc"));
            Assert.Equal("Invalid login", error.Message);

            var login = await proxy.ClientFactory<IPingService>("SystemAccess/SystemLoginService.svc");
            Assert.Null(TokenSent(login));

            error = await Assert.ThrowsAsync<Exception>(() => new ServiceProxy().ClientFactory<IPingService>("Payments/PaymentService.svc"));
            Assert.Equal("No login handler specified", error.Message);
        }

        [Fact]
        public void UniqueDeviceIdHashesTheLabelledHardwareTextOncePerInstance()
        {
            var pc = new FixedPC();

            // The same value on a second read, together with CpuReads staying at 1, shows that the
            // id is computed once and kept for this instance.
            Assert.Equal("F9E5-0CFB-CA8C-E6E1-51F1-B0AB-8AF9-E4B3", pc.UniqueDeviceId);
            Assert.Equal("F9E5-0CFB-CA8C-E6E1-51F1-B0AB-8AF9-E4B3", pc.UniqueDeviceId);
            Assert.Equal(1, pc.CpuReads);
            Assert.Equal("B64A-CFA9-E389-EF26-89FD-2CDC-C0CC-A485", pc.UniqueDeviceIdOld);
        }
    }
}
