using System;
using System.ComponentModel;

namespace NanoProject
{
	#region Custom propertyType
	/// <summary>
	/// Defines an ICustomTypeDescriptor that enables us to control
	/// what properties are shown in the PropertyGrid
	/// </summary>
	public class ProjectPropertyType : ICustomTypeDescriptor
	{
		/// <summary>
		/// Cached on first request and then shared by both GetProperties overloads, so whichever
		/// overload runs first decides the attribute filter for every later call.
		/// </summary>
		private PropertyDescriptorCollection _CustomDescriptors;

		/// <summary>
		/// Each property is wrapped in a ProjectPropertyDescriptor so the PropertyGrid goes through
		/// the custom descriptor rather than the reflected one.
		/// </summary>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// A null attributes array, or a filter different from the first call's, still returns
			// the first cached set.
			if (_CustomDescriptors == null)
			{
   		    // ensure the properties are only obtained once
				_CustomDescriptors = new PropertyDescriptorCollection(null);
				// iterate through properties of this object
				foreach (PropertyDescriptor oProp in TypeDescriptor.GetProperties(this, attributes, true))
				{
					// add the property to the collection
					_CustomDescriptors.Add(new ProjectPropertyDescriptor(oProp));
				}
			}
			// The same collection instance is returned each time, so adding to or removing from it
			// changes what every later caller sees.
			return _CustomDescriptors;
		}

		#region ICustomTypeDescriptor Members

		/// <summary>
    /// Custom descriptors for all the properties
    /// </summary>
    /// <returns>The collection of property descriptors.</returns>
    public PropertyDescriptorCollection GetProperties()
    {
      // Shares the cache with the filtered overload, so a set built from a filter there is
      // returned here unfiltered by anything.
      if (_CustomDescriptors == null)
      {
        // ensure the properties are only obtained once
        _CustomDescriptors = new PropertyDescriptorCollection(null);
        // iterate through properties of this object
        foreach( PropertyDescriptor oProp in
          TypeDescriptor.GetProperties(this, true) )
          {
          // add the property to the collection
          _CustomDescriptors.Add(
            new ProjectPropertyDescriptor(oProp) );
          }
      }
      // Passing true to TypeDescriptor skips this object's own custom descriptor, which keeps the
      // call from recursing back into this method.
      return _CustomDescriptors;
    }

		/// <summary>
		/// This method should return the Class name.
		/// </summary>
		/// <returns>Name of the class, null if not applicable or resolvable.</returns>
		public string GetClassName()
		{
			// The true argument bypasses this ICustomTypeDescriptor; without it TypeDescriptor
			// would call back into this method without end.
			return TypeDescriptor.GetClassName( this, true );
		}

		/// <summary>
		/// This method returns the attributes assigned to the class.
		/// </summary>
		/// <returns>An AttributeCollection.</returns>
		public AttributeCollection GetAttributes()
		{
			// Same noCustomTypeDesc flag as above, for the same reason.
			return TypeDescriptor.GetAttributes( this, true );
		}

		/// <summary>
		/// This method returns the component name of the object.
		/// </summary>
		/// <returns>The component name, or null if there is none.</returns>
		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName( this, true );
		}
		/// <summary>
		/// This method returns a type converter
		/// for the object.
		/// </summary>
		/// <returns>
		/// A TypeConverter for this object.
		/// </returns>
		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter( this, true );
		}

		/// <summary>
		/// This method returns the default event for the type.
		/// </summary>
		/// <returns>
		/// An EventDescriptor that of the default event
		/// or null, if none is found.
		/// </returns>

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent( this, true );
		}

		/// <summary>
		/// This method returns the default property for the type.
		/// </summary>
		/// <returns>
		/// A PropertyDescriptor that of the default property
		/// or null, if value is not found.
		/// </returns>
		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty( this, true );
		}

    /// <summary>
    /// This method returns the type editor for the specified type.
    /// </summary>
    /// <returns>
    /// An object of the type editor.
    /// </returns>
    public object GetEditor(Type editorBaseType)
    {
      // The editor lookup also bypasses this descriptor to avoid recursion.
      return TypeDescriptor.GetEditor( this, editorBaseType, true );
    }

    /// <summary>
    /// This method returns the events for this type
    /// using the default attribute array.
    /// </summary>
    /// <returns>
    /// An EventDescriptorCollection with the events.
    /// </returns>
    public EventDescriptorCollection GetEvents( Attribute[] attributes )
    {
      return TypeDescriptor.GetEvents( this, attributes, true );
    }

    /// <summary>
    /// ICustomTypeDescriptor.GetEvents()
    /// This method returns the events for this type
    /// with no attribute array.
    /// </summary>
    /// <returns>
    /// An EventDescriptorCollection with the events.
    /// </returns>
    public EventDescriptorCollection GetEvents()
    {
      return TypeDescriptor.GetEvents(this, true);
    }

    /// <summary>
    /// This method returns an object that
    /// contains the property described by the specified
    /// property descriptor.
    /// </summary>
    /// <returns>The property indicated.</returns>
    public object GetPropertyOwner(PropertyDescriptor pd)
    {
      // Every property is declared on this object itself, so it is the owner for all of them.
      return this;
    }

		#endregion
	}
	#endregion
}
