using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;

namespace BELROREN.Tests
{
    // One request to the web in WebHost's application domain, without a server: HttpContext.Current for the
    // path and query, signed in as the given user with the roles the role provider gives (as the
    // web's RoleManagerModule does), the response body kept. Not public, like everything naming
    // System.Web types here: the test runner's own domain must not load System.Web (once started there, System.Web
    // takes over the configuration that the other tests read).
    static class WebRequest
    {
        public static HttpContext Begin(string path, string query = "", string userName = null)
        {
            var context = new HttpContext(new SimpleWorkerRequest(path.TrimStart('/'), query, new StringWriter()));
            context.Response.Filter = new MemoryStream();
            if (userName != null)
                context.User = new RolePrincipal(new GenericIdentity(userName));
            HttpContext.Current = context;
            return context;
        }

        public static T Controller<T>(string path, string query = "", string userName = null) where T : Controller, new()
        {
            var controller = new T();
            var request = new RequestContext(new HttpContextWrapper(Begin(path, query, userName)), new RouteData());
            controller.ControllerContext = new ControllerContext(request, controller);
            controller.Url = new UrlHelper(request);
            return controller;
        }

        public static byte[] Sent(HttpContext context)
        {
            var body = (MemoryStream)context.Response.Filter;
            context.Response.Flush();
            return body.ToArray();
        }
    }
}
