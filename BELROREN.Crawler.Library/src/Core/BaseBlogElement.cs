/*
 * Defines a type-and-value base for blog elements, with two subclasses: one holds a list of child
 * elements and one adds a link address. The static CleanText helper turns control characters into
 * spaces but keeps line breaks and tabs. The KnownType attributes let data contract serialization
 * accept the listed types wherever the base type is declared.
 */
using BELROREN.Crawler.Library.Core;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Runtime.Serialization;
using System.ServiceModel;
using BELROREN.Crawler.Library.Core;
using BELROREN.Search.Library.Core;

namespace BELROREN.Crawler.Library.Core
{
    [KnownType(typeof(BlogEntity))]
    [KnownType(typeof(BlogElement))]
    [KnownType(typeof(BlogElementLink))]
    [ServiceContract]
    public abstract class BaseBlogElement
    {
        public static String CleanText(String text)
        {
            if (text == null)
                return (null);
            for (var charId = 0; charId < 32; charId++)
                if ((charId != 13) && (charId != 10) && (charId != 9))
                    text = text.Replace((char)charId, ' ');
            return text;
        }

        private string _value;
        [SearchField(DisplayName="Value")]        
        public String Value
        {
            get { return this._value; }
            set { this._value = value; }
        }

        private string _type;
        public String Type
        {
            get { return this._type; }
            set { this._type = value; }
        }

        /// <summary>
        /// Gives "Type: Value", and a null Type or Value prints as empty text.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0}: {1}", Type, Value);
        }
    }

    [ServiceContract]
    public class BlogElement : BaseBlogElement
    {
        /// <summary>
        /// No list is created here, so SubElements stays null until a caller assigns one.
        /// </summary>
        private List<BlogElement> _subElements;
        public List<BlogElement> SubElements
        {
            get { return this._subElements; }
            set { this._subElements = value; }
        }
    }
    
    [ServiceContract]
    public class BlogElementLink : BaseBlogElement
    {
        private String _uri;
        [SearchField(DisplayName="Uri")]        
        public String Uri
        {
            get { return this._uri; }
            set { this._uri = value; }
        }
    }
}
