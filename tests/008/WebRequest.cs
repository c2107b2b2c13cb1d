using System;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;

namespace BELROREN.Tests
{
    // One request to the web (008) in WebHost's application domain, without a server: HttpContext.Current for the path and query, signed in as the
    // given user, and the response body kept.
    public class WebRequest : HttpWorkerRequest
    {
        readonly string path, query;
        public readonly MemoryStream Body = new MemoryStream();

        WebRequest(string path, string query)
        {
            this.path = path;
            this.query = query;
        }

        public static HttpContext Begin(string path, string query = "", string userName = null)
        {
            var context = new HttpContext(new WebRequest(path, query));
            if (userName != null)
                context.User = new GenericPrincipal(new GenericIdentity(userName), new string[0]);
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
            context.Response.Flush();
            return ((WebRequest)((IServiceProvider)context).GetService(typeof(HttpWorkerRequest))).Body.ToArray();
        }

        public override string GetUriPath() { return path; }
        public override string GetFilePath() { return path; }
        public override string GetAppPath() { return HttpRuntime.AppDomainAppVirtualPath; }
        public override string GetAppPathTranslated() { return HttpRuntime.AppDomainAppPath; }
        public override string MapPath(string virtualPath) { return Path.Combine(HttpRuntime.AppDomainAppPath, virtualPath.TrimStart('/')); }
        public override string GetQueryString() { return query; }
        public override string GetRawUrl() { return path + "?" + query; }
        public override string GetHttpVerbName() { return "GET"; }
        public override string GetHttpVersion() { return "HTTP/1.0"; }
        public override string GetRemoteAddress() { return "127.0.0.1"; }
        public override int GetRemotePort() { return 0; }
        public override string GetLocalAddress() { return "127.0.0.1"; }
        public override int GetLocalPort() { return 80; }
        public override void SendStatus(int statusCode, string statusDescription) { }
        public override void SendKnownResponseHeader(int index, string value) { }
        public override void SendUnknownResponseHeader(string name, string value) { }
        public override void SendResponseFromMemory(byte[] data, int length) { Body.Write(data, 0, length); }
        public override void SendResponseFromFile(string filename, long offset, long length) { }
        public override void SendResponseFromFile(IntPtr handle, long offset, long length) { }
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { }
    }
}
