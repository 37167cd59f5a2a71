using System;

namespace BrireTo.Shared
{
	/// <summary>
	/// The event args class used on PropertyObjectHandler.
	/// </summary>
	public class PropertyObjectEventArgs : EventArgs
	{
		/// <summary>
		/// The object is stored as given; null is not rejected.
		/// </summary>
		public PropertyObjectEventArgs(object propertyObject)
		{
			PropertyObject = propertyObject;
		}

		/// <summary>
		/// Gets the object for which the property value has been changed.
		/// </summary>
		public object PropertyObject { get; private set; }
	}
}
