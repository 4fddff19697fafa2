/*
 * Runs the server console program as a child process and checks its output, its exit on a key, its
 * reaction to a bad configuration and its two HTTP services, then tests the BLL validator
 * directly. Server collects output lines into one string that WaitFor polls; ServiceTests share
 * one Server through a class fixture. Parallel runs are off, so servers from different classes
 * never hold ports 8731 and 8732 at once.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IdentityModel.Tokens;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using BLL;
using WCFContracts;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// ServerConsoleApp.exe on a pseudo-terminal, so that ReadKey waits for a key.
    /// </summary>
    public class Server : IDisposable
    {
        /// <summary>
        /// Climbs four directories from the test output folder to the server project's Debug build.
        /// </summary>
        public static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../001_ServerConsoleApp/bin/Debug/net48/ServerConsoleApp.exe");
        /// <summary>
        /// Appended on the output-reading thread and polled by WaitFor; each received line gets a
        /// newline.
        /// </summary>
        public string Output = "";
        public readonly Process Process;

        public Server() : this(Exe)
        {
        }

        internal Server(string exe)
        {
            // script runs mono under a pseudo-terminal: -q quiet, -f flush, -e pass on the exit
            // code, -c command; /dev/null discards the typescript.
            ProcessStartInfo info = new ProcessStartInfo("script", "-qfec \"mono '" + exe + "'\" /dev/null");
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.StandardOutputEncoding = Encoding.UTF8;
            // A UTF-8 locale keeps the non-ASCII marker text readable in Output.
            info.EnvironmentVariables["LANG"] = "C.UTF-8";
            info.EnvironmentVariables["TERM"] = "xterm";
            Process = Process.Start(info);
            // The handler is attached before BeginOutputReadLine so no early line is missed.
            Process.OutputDataReceived += (sender, e) => Output += e.Data + "\n";
            Process.BeginOutputReadLine();
        }

        public string WaitFor(string text)
        {
            // Polls every 100 ms for at most 300 rounds, about 30 seconds, ending early once the
            // text appears or the process exits.
            for (int i = 0; i < 300 && !Output.Contains(text) && !Process.HasExited; i++)
            {
                Thread.Sleep(100);
            }
            // Lets an exited process's last lines arrive; a running server just costs half a
            // second.
            Process.WaitForExit(500);
            Assert.Contains(text, Output);
            return Output;
        }

        public void Dispose()
        {
            if (!Process.HasExited)
            {
                Process.Kill();
            }
        }
    }

    public class StartTests
    {
        [Fact]
        public void StartListsBothHostsOpenedAndAKeyEndsIt()
        {
            using (Server server = new Server())
            {
                string output = server.WaitFor("服务已启动");
                Assert.Equal(2, Regex.Matches(output, "state is Opened").Count);
                Assert.Contains("[A]: http://localhost:8731/User, [B]: BasicHttpBinding, [C]: IUser", output);
                Assert.Contains("[A]: http://localhost:8732/UserNamePwdValidator, [B]: BasicHttpBinding, [C]: IUserNamePwdValidator", output);
                // One character through the pseudo-terminal answers the program's key wait; Flush
                // pushes it out of the writer's buffer.
                server.Process.StandardInput.Write("x");
                server.Process.StandardInput.Flush();
                Assert.True(server.Process.WaitForExit(10000));
            }
        }

        [Fact]
        public void UnknownServiceNameStopsTheStart()
        {
            // A renamed copy gets its own exe.config, so the bad settings leave the real build
            // untouched.
            string exe = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".exe");
            File.Copy(Server.Exe, exe);
            File.WriteAllText(exe + ".config", "<configuration><system.serviceModel><services><service name=\"WCFServices.Nothing\" /></services></system.serviceModel></configuration>");
            using (Server server = new Server(exe))
            {
                server.WaitFor("Invalid Service Type WCFServices.Nothing in configuration file.");
            }
        }
    }

    public class ServiceTests : IClassFixture<Server>
    {
        /// <summary>
        /// Runs before each test on the shared server; once Output holds the marker, only the
        /// half-second exit wait remains.
        /// </summary>
        public ServiceTests(Server server)
        {
            server.WaitFor("服务已启动");
        }

        [Fact]
        public void UserInsertReturns()
        {
            new ChannelFactory<IUser>(new BasicHttpBinding(), "http://localhost:8731/User").CreateChannel().Insert();
        }

        [Fact]
        public void UserNamePwdValidatorAcceptsOnlyAdmin()
        {
            IUserNamePwdValidator validator = new ChannelFactory<IUserNamePwdValidator>(new BasicHttpBinding(), "http://localhost:8732/UserNamePwdValidator").CreateChannel();
            Assert.True(validator.Validate("admin", "admin"));
            Assert.False(validator.Validate("admin", "wrong"));
            Assert.False(validator.Validate("", "admin"));
        }
    }

    public class UserValidatorTests
    {
        [Fact]
        public void AcceptsAdminAndThrowsForAnyOtherPair()
        {
            // Success means returning; any other pair must throw SecurityTokenException.
            new UserValidator().Validate("admin", "admin");
            Assert.Throws<SecurityTokenException>(() => new UserValidator().Validate("admin", "wrong"));
            Assert.Throws<SecurityTokenException>(() => new UserValidator().Validate("bob", "admin"));
        }
    }
}
