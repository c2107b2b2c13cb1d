/*
 * Streams a stored document back to the browser, taking the document id, file name and content
 * type from the request. All three values are required and are URL-decoded before use; the bytes
 * come from DocumentHelper, and the response is marked nosniff and sandboxed so the browser keeps
 * to the given type and runs no active content.
 */
using System.Web;
using BELROREN.CrawlerWeb2.Helpers;

namespace BELROREN.CrawlerWeb2
{
    public class FilePreview : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            if (context.Request["documentId"] == null)
                throw new System.ArgumentNullException("documentId");
            if (context.Request["fileName"] == null)
                throw new System.ArgumentNullException("fileName");
            if (context.Request["contentType"] == null)
                throw new System.ArgumentNullException("contentType");

            // int.Parse throws on a non-numeric documentId.
            int documentId = int.Parse(context.Request["documentId"]);
            string fileName = HttpUtility.UrlDecode(context.Request["fileName"]);
            string contentType = HttpUtility.UrlDecode(context.Request["contentType"]);
            byte[] content = DocumentHelper.LoadDocument(documentId, fileName);
            // The content type is whatever the caller passed.
            context.Response.ContentType = contentType;
            context.Response.AppendHeader("X-Content-Type-Options", "nosniff");
            context.Response.AppendHeader("Content-Security-Policy", "sandbox");
            context.Response.BinaryWrite(content);
        }

        /// <summary>
        /// False makes ASP.NET create a new handler instance for each request.
        /// </summary>
        public bool IsReusable { get { return false; } }
    }
}
