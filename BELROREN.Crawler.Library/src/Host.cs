/*
 * A service-contract host record whose identity is its Name, taken from a URI's host part;
 * equality and hashing depend on Name alone.
 */
using System;
using System.ServiceModel;

namespace BELROREN.Crawler.Library
{
	[ServiceContract]
	public class Host : IEquatable<Host>
	{
		public string Name { [OperationContract] get; [OperationContract] set; }

		public DateTime Created { [OperationContract] get; [OperationContract] set; }

		public static Host Create(Uri uri)
		{
			return new Host() { Created = DateTime.Now, Name = uri.Host };
		}

		public static Host Create(string uri)
		{
			return Create(new Uri(uri));
		}


		public override int GetHashCode()
		{
			return this.Name.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			var host = obj as Host;
			if (host != null)
				return this.Equals(host);
			// Any argument that is not a Host is compared to Name directly, so a plain string
			// equal to the name counts as equal.
			return this.Name.Equals(obj);
		}

		public override string ToString()
		{
			return Name;
		}

		public bool Equals(Host other)
		{
			return Name.Equals(other.Name);
		}
	}
}
