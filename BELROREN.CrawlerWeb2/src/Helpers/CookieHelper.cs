/*
 * Keeps one serialized object per type in a browser cookie for one day. A cookie with a given name
 * holds subkeys, one per type, named by default after the last dot-separated part of the type's
 * full name, so several types can share a cookie. Values are JSON, URL-encoded into the subkey.
 * LoadCookie writes the default into the response when the cookie or subkey is missing, SaveCookie
 * overwrites the subkey and restarts the expiry, and DeleteCookie expires the whole cookie.
 */
using System;
using System.Linq;
using System.Web;
using BELROREN.Common.Xml;

namespace BELROREN.CrawlerWeb2.Helpers
{
    /// <summary>
    /// Хелпер для хранения истории
    /// </summary>
    public class CookieHelper<T> where T: class
    {
        private readonly string _cookieName;
        private readonly string _cookieDomain;
        private readonly ISerializer _serializer = new JsonSerialization();

        /// <summary>
        /// Конструктор класса для работы с куки
        /// </summary>
        /// <param name="name">Имя куки</param>
        public CookieHelper(string name, string domain = null)
        {
            _cookieName = name;
            if (string.IsNullOrWhiteSpace(domain))
            {
                // For example, a model type ending in WatchPointBaseSearchModel gives the subkey
                // "WatchPointBaseSearchModel".
                var typeName = typeof(T).FullName;
                if(!string.IsNullOrWhiteSpace(typeName))
                    _cookieDomain = typeName.Split('.').ToList().Last();
            }
            else
            {
                _cookieDomain = domain;
            }
        }


        /// <summary>
        /// Сохраняеит состояние в кукки
        /// </summary>
        /// <param name="model">Сохраняемыы данные</param>
        public void SaveCookie(T model)
        {
            // Starting from the request cookie keeps the other subkeys it already holds when the
            // cookie is written back.
            var cookie = HttpContext.Current.Request.Cookies[_cookieName];
            if(cookie == null)
            {
                var value = HttpUtility.UrlEncode(_serializer.ToString(model));

                cookie = new HttpCookie(_cookieName)
                {
                    Expires = DateTime.Now.AddDays(1)
                };
                cookie.Values.Add(_cookieDomain, value);
            }
            else
            {
                var value = HttpUtility.UrlEncode(_serializer.ToString(model));

                // Each save restarts the one-day lifetime.
                cookie.Expires = DateTime.Now.AddDays(1);

                cookie.Values[_cookieDomain] = value;
            }

            HttpContext.Current.Response.Cookies.Add(cookie);
        }

        /// <summary>
        /// Загружает настройки  с куки
        /// </summary>
        /// <param name="defaultModel">Модель по умолчанию</param>
        public T LoadCookie(T defaultModel)
        {
            var cookie = HttpContext.Current.Request.Cookies[_cookieName];
            // A missing cookie is created from the default and sent in the response; the code
            // below then reads the value back from this new cookie.
            if (cookie == null)
            {
                if(defaultModel == null)
                    throw new ApplicationException("Default model can't be null!");

                var defValue = HttpUtility.UrlEncode(_serializer.ToString(defaultModel));

                cookie = new HttpCookie(_cookieName)
                {
                    Expires = DateTime.Now.AddDays(1)
                };

                cookie.Values[_cookieDomain] = defValue;
                HttpContext.Current.Response.Cookies.Add(cookie);
            }

           
            // A cookie lacking this type's subkey gets the default added, keeping other subkeys.
            if (cookie.Values[_cookieDomain] == null)
            {
                var defValue = HttpUtility.UrlEncode(_serializer.ToString(defaultModel));

                cookie.Expires = DateTime.Now.AddDays(1);

                cookie.Values[_cookieDomain] = defValue;
                HttpContext.Current.Response.Cookies.Add(cookie);
            }

            try
            {
                // The result is always deserialized from the cookie value, so the caller gets a
                // new object even on the default path, never the passed-in default itself.
                return _serializer.FromString<T>(HttpUtility.UrlDecode(cookie.Values[_cookieDomain]));
            }
            catch (Exception)
            {
                // A value that cannot be deserialized yields null rather than the default.
                T result = null;

                return result;
            }
        }

        /// <summary>
        /// Удаляет запись из кукки
        /// </summary>
        public void DeleteCookie()
        {
            // No request cookie means there is nothing to delete, so no response cookie is sent.
            var cookie = HttpContext.Current.Request.Cookies[_cookieName];
            if (cookie == null)
                return;

            // A new, empty cookie dated yesterday makes the browser drop the cookie, removing all
            // of its subkeys, not just this type's.
            cookie = new HttpCookie(_cookieName)
            {
                Expires = DateTime.Now.AddDays(-1)
            };

            HttpContext.Current.Response.Cookies.Add(cookie);
        }
    }
}
