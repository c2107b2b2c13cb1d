/*
 * Lets a signed-in user upload a text file of URLs and tags, review the parsed lists, and then
 * register them with the crawler web service. GET Upload clears Session["UploadedFile"]. POST
 * Upload saves the file to a temp path and stores that path there, and GET Add reads and parses
 * it. POST Add splits the posted text into lines and checks each URL with Uri. It shows invalid
 * rows back through ViewBag.ErrorUrls; otherwise it calls AddWatchPoints and renders AddStatus.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Web;
using System.Web.Mvc;
using BELROREN.CrawlerWeb2.CrawlerSystemApi;
using BELROREN.CrawlerWeb2.Helpers;
using BELROREN.CrawlerWeb2.Models;

namespace BELROREN.CrawlerWeb2.Controllers
{
    [Authorize]
    public class WatchpointCandidateController : Controller
    {

        public ActionResult Upload()
        {
            // Clearing the path means a later visit to Add shows an empty form instead of a
            // previously uploaded file.
            Session["UploadedFile"] = null;
            return View();
        }

        [HttpPost]
        public ActionResult Upload(HttpPostedFileBase file)
        {
            try
            {
                if (file != null && file.ContentLength > 0)
                {
                    // GetFileName keeps only the name part of the client-supplied file name,
                    // dropping any directory.
                    string fileName = Path.GetFileName(file.FileName);
                    // GetTempFileName creates a unique empty temp file; appending "_" and the
                    // upload name gives a separate path next to it, such as "tmpA1.tmp_list.txt".
                    var destFileName = Path.GetTempFileName() + @"_" + fileName;
                    file.SaveAs(destFileName);
                    Session["UploadedFile"] = destFileName;
                    return RedirectToAction("Add");
                }

                return RedirectToAction("Upload");
            }
            catch (Exception)
            {
                // Any failure while saving becomes this ApplicationException, and the original
                // exception is not passed on.
                throw new ApplicationException("Can't upload or parse file!");
            }
        }

        /// <summary>
        /// Lines starting with '#' are tag lines and other non-blank lines are URL lines; both are
        /// split on ';' and collected in HashSets, so duplicates across the whole file collapse to
        /// one entry.
        /// </summary>
        private static WatchPointCollection ParseDataFile(FileInfo file)
        {
            string record;
            using (StreamReader fileReader = file.OpenText())
            {
                var urls = new HashSet<string>();
                var tags = new HashSet<string>();
                while ((record = fileReader.ReadLine()) != null)
                {
                    if (record.StartsWith(@"#"))
                    {
                        var fileTags = ProcessTags(record);
                        foreach (var fileTag in fileTags)
                        {
                            tags.Add(fileTag);
                        }
                        continue;
                    }

                    // Blank or whitespace lines return null and are skipped; entries are not
                    // trimmed, so "a; b" keeps " b".
                    var records = ProcessUrls(record);
                    if (records == null)
                    {
                        continue;
                    }
                    foreach (var rec in records)
                    {
                        urls.Add(rec);
                    }
                }

                // The sets are copied out in HashSet enumeration order, which need not match file
                // order.
                var fileUrls = new string[urls.Count];
                var fileTags1 = new string[tags.Count];
                urls.CopyTo(fileUrls);
                tags.CopyTo(fileTags1);
                var result = new WatchPointCollection
                {
                    Urls = fileUrls.ToList(),
                    Tags = fileTags1.ToList()
                };
                return result;
            }
        }

        private static IEnumerable<string> ProcessUrls(string data)
        {
            if (!string.IsNullOrWhiteSpace(data))
            {
                return data.Split(';');
            }
            return null;
        }

        private static IEnumerable<string> ProcessTags(string data)
        {
            if (!string.IsNullOrWhiteSpace(data))
            {
                var dataItem = data.Split(';');
                // Items starting with '#' are dropped, so "#news;sport" yields only "sport", while
                // "#;news;sport" yields "news" and "sport".
                return dataItem.Where(x => !x.StartsWith(@"#"));
            }
            return null;
        }

        public ActionResult Add()
        {
            // The path is written by POST Upload and is null after GET Upload or when nothing was
            // uploaded.
            var uploadedFile = (string)Session["UploadedFile"];
            if (!string.IsNullOrWhiteSpace(uploadedFile))
            {
                var fileInfo = new FileInfo(uploadedFile);
                // If the temp file no longer exists, an empty collection is shown instead.
                if (fileInfo.Exists)
                {
                    var watchListItems = ParseDataFile(fileInfo);
                    return View(watchListItems);
                }
            }
            return View(new WatchPointCollection());
        }

        [HttpPost]
        public ActionResult Add(FormCollection collection)
        {
            try
            {
                var urlListContent = collection["Urls"];
                var tagListContext = collection["Tags"];
                if (urlListContent == null)
                {
                    return View();
                }
                // With RemoveEmptyEntries, the empty piece left between the CR and LF of a CRLF
                // pair is dropped, so every line-ending style gives one entry per non-blank line.
                string[] rows = urlListContent.Split(new[] { "\r", "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                string[] tagRows = tagListContext.Split(new[] { "\r", "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                // A null result means no rows, and the redirect reloads GET Add, which re-parses
                // the uploaded file if its path is still in the session.
                var urlsToRegister = ValidateContent(ControllerContext, rows);
                if (urlsToRegister == null)
                {
                    return RedirectToAction("Add");
                }

                // ValidateContent writes ErrorUrls into this controller's ViewBag through
                // ControllerContext; this is how rejected rows reach this point.
                List<string> errorUrls = ViewBag.ErrorUrls;
                if (errorUrls != null && errorUrls.Any())
                {
                    // The form is redisplayed with only the valid URLs in Urls and the rejected
                    // ones in ErrorUrls, and nothing is sent to the service.
                    return View(new WatchPointCollection { ErrorUrls = errorUrls, Urls = urlsToRegister.ToList(), Tags = tagRows.ToList() });
                }

                var response = new UriStatusResponse { Success = true };
                {
                    // The binding configuration name and the endpoint address both come from
                    // configuration.
                    var client = new CrawlerSystemContractClient(new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract"), new EndpointAddress(ConfigHelper.GetServiceApiUrl()));
                    try
                    {
                        var addResults = client.AddWatchPoints(UserHelper.GetWebServiceUser, rows, tagRows);
                        if (addResults != null)
                        {
                            response.UriStates = addResults.Select(c => new UriStatus
                            {
                                Created = c.Created,
                                EntityId = c.EntityId,
                                FromUri = c.FromUri,
                                Modified = c.Modified,
                                ToUri = c.ToUri,
                                Value = (UriStateTypes)Enum.Parse(typeof(UriStateTypes), c.Value.ToString()),
                            }).ToList();
                            response.Status = response.UriStates.First();
                        }
                        else
                        {
                            response.Success = false;
                            response.UriStates = new List<UriStatus>();
                        }
                    }
                    finally
                    {
                        // Disposing in finally closes the client even when AddWatchPoints throws.
                        if (client != null)
                        {
                            ((IDisposable)client).Dispose();
                        }
                    }
                    return View("AddStatus", response);
                }
            }
            catch (Exception)
            {
            }
            // Reached when any step above throws; the exception is discarded and the view gets no
            // model.
            return View();
        }

        private static IEnumerable<string> ValidateContent(ControllerContext context, IEnumerable<string> urlsToValidate)
        {
            if (urlsToValidate == null)
            {
                return null;
            }

            List<string> rows = urlsToValidate.ToList();
            if (!rows.Any())
            {
                return null;
            }

            var validUrls = new List<string>();
            var errorRows = new List<string>();

            foreach (var url in rows)
            {
                try
                {
                    var currentUrl = new Uri(url);
                    validUrls.Add(url);
                }
                catch (Exception)
                {
                    errorRows.Add(url);
                }
            }

            if (errorRows.Any())
            {
                context.Controller.ViewBag.ErrorUrls = errorRows;
            }
            return validUrls;
        }

        /// <summary>
        /// Renders the status view with a response bound from the request.
        /// </summary>
        public ActionResult AddStatus(UriStatusResponse response)
        {
            return View(response);
        }

    }
}
