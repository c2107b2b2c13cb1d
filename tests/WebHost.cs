using System;
using System.IO;
using System.Web.Hosting;

namespace BELROREN.Tests
{
    // Runs a test of the web in an ASP.NET application domain of its own, whose Web.config (tests/Web.config)
    // is the web's configuration: a site folder with that Web.config and, as its bin, the tests' folder. The domain is
    // made from a domain in between, so that System.Web never starts in the test runner's own domain.
    public class WebHost : MarshalByRefObject
    {
        static WebHost host;

        public static void Run(Action test)
        {
            Host.Invoke(test);
        }

        /// <summary>
        /// The test gets the argument and returns a result: they cross between the domains, as a lambda that captures
        /// nothing does.
        /// </summary>
        public static string Run(Func<string, string> test, string argument)
        {
            return Host.Invoke(test, argument);
        }

        static WebHost Host
        {
            get
            {
                if (host == null)
                {
                    var domain = AppDomain.CreateDomain("web-launcher", null, AppDomain.CurrentDomain.SetupInformation);
                    host = ((WebHost)domain.CreateInstanceAndUnwrap(typeof(WebHost).Assembly.FullName, typeof(WebHost).FullName)).Start();
                }
                return host;
            }
        }

        public WebHost Start()
        {
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            var site = Path.Combine(Path.GetTempPath(), "belroren-webtest-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(site);
            File.Copy(Path.Combine(bin, "Web.config"), Path.Combine(site, "Web.config"), true);
            System.Diagnostics.Process.Start("ln", "-sfn \"" + bin.TrimEnd('/') + "\" \"" + Path.Combine(site, "bin") + "\"").WaitForExit();
            return (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", site);
        }

        public void Invoke(Action test)
        {
            test();
        }

        public string Invoke(Func<string, string> test, string argument)
        {
            return test(argument);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
