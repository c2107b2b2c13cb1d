using System;
using System.IO;
using System.Web.Hosting;

namespace BELROREN.Tests
{
    // Runs a test of the web (008) in an ASP.NET application domain of its own, whose Web.config (tests/008/Web.config)
    // is the web's configuration (System.Web, once started, reads no other configuration file): a site folder with
    // that Web.config and, as its bin, the tests' folder.
    public class WebHost : MarshalByRefObject
    {
        static WebHost host;

        public static void Run(Action test)
        {
            if (host == null)
            {
                var bin = AppDomain.CurrentDomain.BaseDirectory;
                var site = Path.Combine(Path.GetTempPath(), "belroren-webtest-" + System.Diagnostics.Process.GetCurrentProcess().Id);
                Directory.CreateDirectory(site);
                File.Copy(Path.Combine(bin, "Web.config"), Path.Combine(site, "Web.config"), true);
                System.Diagnostics.Process.Start("ln", "-sfn \"" + bin.TrimEnd('/') + "\" \"" + Path.Combine(site, "bin") + "\"").WaitForExit();
                host = (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", site);
            }
            host.Invoke(test);
        }

        public void Invoke(Action test)
        {
            test();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
