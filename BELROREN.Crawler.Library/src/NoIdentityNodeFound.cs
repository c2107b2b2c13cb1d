/*
 * Declares an exception adding nothing beyond what Exception inherits.
 */
using System;
using Ude;
using HtmlAgilityPack;
using Ude.Core;
using System.Xml.Serialization;

namespace BELROREN.Crawler.Library
{
    public class NoIdentityNodeFound : Exception
    {
    }

}
