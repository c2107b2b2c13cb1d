/*
 * Supplies a fixed list of blog element and entity types.
 */
using System;
using System.Collections.Generic;
using BELROREN.Crawler.Library.Core;
using BELROREN.Search.Library.Core;
using BELROREN.Search.Library.Analyzer;
using System.Reflection;

namespace BELROREN.Crawler.Library.Contracts
{
    static class KnownSearchProviders
    {
        /// <summary>
        /// The provider argument is not read; every call builds and returns a new list of the same
        /// four types.
        /// </summary>
        public static IEnumerable<Type> GetSearchProviders(ICustomAttributeProvider provider)
        {
            return new List<Type>()
            {
                typeof(BlogElement),
                typeof(BlogElementLink),
                typeof(BlogEntity),
                typeof(BaseBlogElement)
            };
        }
    }
}
