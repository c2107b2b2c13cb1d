using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using BELROREN.Console.Helper;
using HtmlAgilityPack;
using Ude;

namespace BELROREN.Crawler.Library
{
	public class WebDocument : IDisposable
	{
		public WebDocument()
		{
			Headers = new Dictionary<string, string>();
		}

		public Dictionary<string, string> Headers { get; set; }

		public Uri RequestUri { get; set; }

		public Uri ResponseUri { get; set; }

		public DateTime Created { get; set; }

		[XmlIgnore]
		[IgnoreDataMember]
		public Stream Stream { get; set; }

		public string ContentType { get; set; }

		public Encoding Encoding { get; set; }

		public Setup RequestSetup { get; set; }

		public string StatusDescription { get; set; }

		public string Method { get; set; }

		public DateTime LastModified { get; set; }

		public string ContentEncoding { get; set; }

		public string CharacterSet { get; set; }

		public string StatusCode { get; set; }

		#region IDisposable Members
		/// <summary>
		/// Frees resources held by the web response object.
		/// </summary>
		/// <remarks>
		/// Calling this method frees the underlying stream. Before calling Close, an application can read from the stream exposed by
		/// the <see cref="Stream"></see> property. After calling Close, the <see cref="Stream"></see> property is null.
		/// 
		/// For more information about Close and streaming, see WebResponse.GetResponseStream.
		/// </remarks>
		public void Dispose()
		{
			if (Stream != null) Stream.Close();
			Stream = null;
		}

		#endregion

		public static Dictionary<string, Encoding> HostToEncoding = new Dictionary<string, Encoding>();
		public static string WebCachePath = ConfigurationManager.AppSettings["WebRequestCache"];
		public static TimeSpan CacheTimeout = TimeSpan.FromMinutes(30);

		public static HtmlDocument CreateHtmlDocument(WebDocument webDocument)
		{
			HtmlDocument htmlDocument = new HtmlDocument();

			webDocument.Stream.Position = 0;

			Encoding enc = webDocument.Encoding ?? Encoding.UTF8;

			//Checks encoding for {host}
			if (!HostToEncoding.TryGetValue(webDocument.ResponseUri.Host, out enc))
			{
				enc = Encoding.UTF8;

				//Checks encoding with CharsetDetector
				CharsetDetector cdet = new CharsetDetector();
				// Detection consumes the stream, so the position is reset to zero right after so
				// that Load below reads the whole document.
				cdet.Feed(webDocument.Stream);
				cdet.DataEnd();

				webDocument.Stream.Position = 0;

				// Order of preference: the detector's guess, then the response charset, then
				// UTF-8; a charset name that the runtime does not know is ignored and UTF-8 is
				// kept.
				Encoding detected = null;
				if (!string.IsNullOrEmpty(cdet.Charset))
				{
					try
					{
						detected = Encoding.GetEncoding(cdet.Charset);
					}
					catch (Exception)
					{
					}
				}
				if (detected != null)
					enc = detected;
				else
				{
					//uses response encoding
					if (!string.IsNullOrWhiteSpace(webDocument.CharacterSet))
					{
						try
						{
							enc = Encoding.GetEncoding(webDocument.CharacterSet);
						}
						catch (Exception)
						{
						}
					}
				}

				// Add throws if the host is already present, so two threads detecting the same new
				// host at once can fail here; the dictionary is static and shared.
				HostToEncoding.Add(webDocument.ResponseUri.Host, enc);
			}
			webDocument.Encoding = enc;

			//Reads document from Stream
			htmlDocument.Load(webDocument.Stream, enc);
			return htmlDocument;
		}

		public static WebDocument DownloadPage(string uri)
		{
			return DownloadPage(new Uri(uri));
		}

		public static WebDocument DownloadPage(Uri uri)
		{
			var setup = new Setup();
			return DownloadPage(setup, uri);
		}


		/// <summary>
		/// One shared MD5 instance; ComputeHash on a single instance is not meant for concurrent
		/// callers.
		/// </summary>
		static MD5 _md5 = MD5.Create();

		public class Setup
		{
			public Setup()
			{
				Accept = SystemConfig.Instance.DefaultAccept;
				UserAgent = SystemConfig.Instance.DefaultUserAgent;
				Method = "GET";
				UseCaching = true;
			}

			public bool UseCaching;
			public string Accept { get; set; }
			public string UserAgent { get; set; }
			public string Method { get; set; }
		}

		public static string GetMd5Hash(string input)
		{
			return GetMd5Hash(_md5, input);
		}

		/// <summary>
		/// Hex string of the MD5 of the UTF-8 bytes, two lowercase digits per byte, so always 32
		/// characters; it names the cache folder for one address.
		/// </summary>
		public static string GetMd5Hash(MD5 md5Hash, string input)
		{
			byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

			StringBuilder sBuilder = new StringBuilder();

			for (int i = 0; i < data.Length; i++)
			{
				sBuilder.Append(data[i].ToString("x2"));
			}
			return sBuilder.ToString();
		}

		/// <summary>
		/// Returns a cached copy if both cache files exist and the stream file was created within
		/// CacheTimeout, otherwise downloads. The caller owns the returned Stream and must dispose
		/// the document.
		/// </summary>
		public static WebDocument DownloadPage(Setup setup, Uri uri)
		{
			string md5HashString = null;
			FileInfo streamFileInfo = null;
			FileInfo webDocumentFileInfo = null;

			try
			{
				//If cache is on - return the object from the disk (if found)
				if (setup.UseCaching && !string.IsNullOrEmpty(WebCachePath))
				{
					md5HashString = GetMd5Hash(uri.AbsoluteUri);
					streamFileInfo = new FileInfo(Path.Combine(WebCachePath, md5HashString, "stream.bin"));
					webDocumentFileInfo = new FileInfo(Path.Combine(WebCachePath, md5HashString, "webdocument.xml"));

					// With a 30 minute timeout, a stream file created at 10:00 is served until
					// 10:30 and then downloaded again.
					if (streamFileInfo.Exists &&
						webDocumentFileInfo.Exists &&
						streamFileInfo.CreationTime > DateTime.Now - CacheTimeout)
					{
						CwEnvironment.Instance.Logger.AddEvent("Used cache from disk", LogMessageType.Info, null, "WebDocument");

						var webDocument = Serialization2.FromFile<WebDocument>(webDocumentFileInfo.FullName);

						//Opens the temporary file as the document's stream, we are reading the file from the disks
						//so the filesharing for write is allowed. Temporary file might be changed after it's loaded
						//from the disk
						webDocument.Stream = streamFileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

						return webDocument;
					}
				}
			}
			catch (Exception ex)
			{
				//just continue to download the page
				CwEnvironment.Instance.Logger.AddEvent(ex, "Failed to read from webcache", LogMessageType.Err, null, "WebDocument");
			}

			WebDocument document = new WebDocument();
			document.RequestSetup = setup;
			document.Created = DateTime.Now;
			document.RequestUri = uri;

			WebRequest webRequest = WebRequest.Create(document.RequestUri);

			if (webRequest is HttpWebRequest)
			{
				(webRequest as HttpWebRequest).Accept = setup.Accept;
				(webRequest as HttpWebRequest).UserAgent = setup.UserAgent;
				(webRequest as HttpWebRequest).Method = setup.Method;
			}

			ConsoleHelper.WriteLine("Downloading: " + document.RequestUri);

			using (WebResponse respone = webRequest.GetResponse())
			{
				foreach (string key in respone.Headers.AllKeys)
				{
					try
					{
						// Duplicate header keys make Add throw; they are skipped so one bad header
						// does not drop the response.
						document.Headers.Add(key, respone.Headers[key]);
					}
					catch (Exception ex)
					{
					}
				}

				document.ContentType = respone.ContentType;
				document.ResponseUri = respone.ResponseUri;

				if (respone is HttpWebResponse)
				{
					document.StatusCode = (respone as HttpWebResponse).StatusCode.ToString();
					document.CharacterSet = (respone as HttpWebResponse).CharacterSet;
					document.ContentEncoding = (respone as HttpWebResponse).ContentEncoding;
					document.LastModified = (respone as HttpWebResponse).LastModified;
					document.Method = (respone as HttpWebResponse).Method;
					document.StatusDescription = (respone as HttpWebResponse).StatusDescription;
				}

				ConsoleHelper.WriteLine("Response Uri: " + document.ResponseUri);

				bool savedToDisk = false;
				bool bodyOnDisk = false;
				try
				{
					// The hash is set only when caching was enabled and a cache path is
					// configured, so this branch also implies both FileInfo objects are non-null.
					if (!string.IsNullOrEmpty(md5HashString))
					{
						if (!webDocumentFileInfo.Directory.Exists)
							webDocumentFileInfo.Directory.Create();
						else
						{
							//Notice that we are changing the modification date of the DIRECTORY, not the file
							streamFileInfo.Directory.LastWriteTime = DateTime.Now;
						}

						//Opens the temporary file as the document's stream
						document.Stream = new FileStream(streamFileInfo.FullName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
						streamFileInfo.CreationTime = DateTime.Now;
						
						//Reads the web response stream into the temporary file
						using (var stream = respone.GetResponseStream())
						{
							stream.CopyTo(document.Stream);
						}
						bodyOnDisk = true;

						//Saves the web document as XML file
						Serialization2.ToFile(document, webDocumentFileInfo);
						// Set only after both the body and the XML are written; a partial failure
						// falls back to memory below.
						savedToDisk = true;
					}
				}
				catch (Exception ex)
				{
					CwEnvironment.Instance.Logger.AddEvent(ex, "Failed to serialize to disk", LogMessageType.Err, null, "WebDocument");
				}

				// The response stream may already be partly read if copying to disk failed, so the
				// fallback copy can hold an incomplete body.
				if (!savedToDisk && !bodyOnDisk)
				{
					//User memory - use a temporary file on disk if the stream is too big
					document.Stream = new TempStream();

					using (var stream = respone.GetResponseStream())
					{
						stream.CopyTo(document.Stream);
					}
				}
			}

			ConsoleHelper.WriteLine("Page downloaded: " + document.ResponseUri);

			return document;
		}
	}
}
