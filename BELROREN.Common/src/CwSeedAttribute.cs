using UnityEngine;

namespace BELROREN.Common
{
	// This attribute allows you to specify an int field to be assigned a uniquely generated seed in the inspector

	public class CwSeedAttribute : PropertyAttribute
	{
		/// <summary>
		/// Takes no arguments and stores nothing, so the attribute only marks the field.
		/// </summary>
		public CwSeedAttribute()
		{
		}
	}
}
