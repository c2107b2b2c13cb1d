/*
 * A logical element holding a name and value pair. Constructor arguments come as type, value,
 * name, so callers must not swap value and name.
 */
using System;
namespace BELROREN.Crawler.Library.Core
{
    public class MetaElement : LogicalElement
    {

        #region Properties

        public String Value { get; set; }

        public String Name { get; set; }

        #endregion
        #region Constructors

        public MetaElement(String type, String value, String name)
        {
            this.Type = type;
            this.Value = value;
            this.Name = name;
        }

        #endregion
    }
}
