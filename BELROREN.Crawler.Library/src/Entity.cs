/*
 * Entity is a tree node built on EntityElement. To the inherited position, type and value it adds
 * a map of named attribute elements and a list of child entities. Add(Entity) sets the child's
 * Parent and then re-sorts the children by Start. The string-based Add overloads create a new
 * child and append it without sorting. ToString renders the whole tree as indented text, one line
 * per entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROREN.Crawler.Library
{
    public class Entity : EntityElement
    {
		private readonly Dictionary<string, EntityElement> _attributes;
		private readonly List<Entity> _subItems;

		public Entity()
		{
			this._attributes = new Dictionary<string, EntityElement>();
			this._subItems = new List<Entity>();
		}

		/// <summary>
		/// Attribute dictionary
		/// </summary>
		public Dictionary<string, EntityElement> Attributes
		{
			get { return this._attributes; }
		}

		public string DocumentStr
		{
			get
			{
				return this.ToString();
				
			}
		}

		EntityElement _Identity = null;
		public EntityElement Identity 
		{
			get
			{
				return this._Identity;
			}
			set
			{
				this._Identity = value;
			}
		
		}

		public List<Entity> SubEntities
		{
			get { return _subItems; }
		}


		/// <summary>
		///   Adds an <see cref="Entity"/>
		///   as a child of the current <see cref="Entity"/>.
		/// </summary>
		public Entity Add(Entity element)
		{
			element.Parent = this;
			this._subItems.Add(element);
			// The list is re-sorted after every insert so that children stay in stream order. The
			// comparison subtracts Start values, so a child at Start 10 sorts before one at Start
			// 25 (10 - 25 = -15).
			this._subItems.Sort(OrderByStreamPosition);
			return element;
		}

		public static int OrderByStreamPosition(EntityElement a, EntityElement b)
		{
			return a.Start - b.Start;
		}

		public EntityElement Add(string type, string value)
		{
			var entity = new Entity()
				{
					Value = value, 
					Type = type,
					Parent = this
				};
			this._subItems.Add(entity);
			return entity;
		}

		public EntityElement Add(string type, string uri, string value)
		{
			// new Uri throws a UriFormatException if the string is not an absolute URI.
			return Add(type, new Uri(uri), value);
		}

		public EntityElement Add(string type, Uri uri, string value)
		{
			var entity = new Entity()
			{
				Value = value,
				Type = type,
				Parent = this
			};
			this._subItems.Add(entity);
			return entity;
		}

		public override string ToString()
		{
			return this.ToString("");
		}

		private string ToString(string tab)
		{
			string attrs = "";
			if (_attributes.Count!=0)
				attrs=string.Join(" ",_attributes.Select(c => "[" + c.Key + ":" + c.Value.Value + "]"));
			// Each line holds the indent, type, [start-stop], value and attributes, ending in
			// CRLF. Each child is indented one space more than its parent, so the depth of a node
			// shows as leading spaces.
			string basse = String.Format("{0}{1}[{4}-{5}]:{2} {3}\r\n", tab, this.Type, this.Value,attrs,Start,Stop);
			foreach (var subItem in this._subItems)
				basse += subItem.ToString(tab + " ");
			return basse;
		}
    }
}
