using System;
using System.ComponentModel;
using NanoProject.Resources;

namespace NanoProject
{
    /// <summary>
    /// This descriptor class allows us to change the visible attributes of the individual
    ///     properties of a project without altering the class itself
    /// </summary>
    public class ProjectPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Every member not overridden for display purposes forwards to this wrapped descriptor, so
        /// reads and writes still reach the project's real property.
        /// </summary>
        private PropertyDescriptor _PropertyDescriptor;

        /// <summary>
        /// Passing the base descriptor to the base constructor copies its attributes; the display
        /// members below then override only the name, description and category.
        /// </summary>
        public ProjectPropertyDescriptor(PropertyDescriptor basePropertyDescriptor) : base(basePropertyDescriptor)
        {
            _PropertyDescriptor = basePropertyDescriptor;
        }

        #region PropertyDescriptor Abstract Members

        // Summary:
        //     Gets the name to be displayed for the property.
        //
        // Returns:
        //     The name to be displayed for the property.
        public override string DisplayName
        { 
        	get 
            {
                // This default is never returned, because every path through the switch, including
                // the default case, assigns a name.
                string desiredName = "NoName";

                // Matching is by exact, case-sensitive property name, so renaming a project
                // property silently drops it into the default case below.
                switch(_PropertyDescriptor.Name)
                {
                    case "Name":
                        desiredName = Project_Resources.Name;
                        break;
                    case "Description":
                        desiredName = Project_Resources.Description;
                        break;
                    case "GUID":
                        desiredName = Project_Resources.GUID;
                        break;
                    case "CreateDate":
                        desiredName = Project_Resources.Create_Date;
                        break;
                    case "CreatedBy":
                        desiredName = Project_Resources.Created_By;
                        break;
                    case "EditDate":
                        desiredName = Project_Resources.Edit_Date;
                        break;
                    case "EditedBy":
                        desiredName = Project_Resources.Edited_By;
                        break;
                    case "MajorVersion":
                        desiredName = Project_Resources.MajorVersion;
                        break;
                    case "MinorVersion":
                        desiredName = Project_Resources.MinorVersion;
                        break;
                    case "ProductVersion":
                        desiredName = Project_Resources.ProductVersion;
                        break;
                    case "RuntimeVersion":
                        desiredName = Project_Resources.RuntimeVersion;
                        break;
                    case "FileName":
                        desiredName = Project_Resources.FileName;
                        break;
                    case "ConfigurationName":
                        desiredName = Project_Resources.Configuration;
                        break;
                    case "HighSpeedCounter1":
                        desiredName = Project_Resources.HighSpeedCounter1;
                        break;
                    case "HighSpeedCounter2":
                        desiredName = Project_Resources.HighSpeedCounter2;
                        break;
                    default: 
                        // Unknown properties show as "Project.<name>", for example
                        // "Project.Owner", so a property added without a resource entry is still
                        // visible and easy to spot.
                        desiredName = string.Format("Project.{0}", _PropertyDescriptor.Name);
                        break;
                }
                
                return desiredName; 
            }
        }


        // Summary:
        //     Gets the description of the member.
        //
        // Returns:
        //     The description of the member.
        public override string Description
        {
            get
            {
                // Unlike DisplayName and Category there is no default case, so a property not
                // listed here shows this placeholder as its description.
                string desiredDescription = "NoName";

                // This list must be kept in step with DisplayName and Category; a name added to
                // only one switch gets a localized label but placeholder text elsewhere.
                switch (_PropertyDescriptor.Name)
                {
                    case "Name":
                        desiredDescription = Project_Resources.Name_Description;
                        break;
                    case "Description":
                        desiredDescription = Project_Resources.Description_Description;
                        break;
                    case "GUID":
                        desiredDescription = Project_Resources.GUID_Description;
                        break;
                    case "CreateDate":
                        desiredDescription = Project_Resources.Create_Date_Description;
                        break;
                    case "CreatedBy":
                        desiredDescription = Project_Resources.Created_By_Description;
                        break;
                    case "EditDate":
                        desiredDescription = Project_Resources.Edit_Date_Description;
                        break;
                    case "EditedBy":
                        desiredDescription = Project_Resources.Edited_By_Description;
                        break;
                    case "MajorVersion":
                        desiredDescription = Project_Resources.MajorVersion_Description;
                        break;
                    case "MinorVersion":
                        desiredDescription = Project_Resources.MinorVersion_Description;
                        break;
                    case "ProductVersion":
                        desiredDescription = Project_Resources.ProductVersion_Description;
                        break;
                    case "RuntimeVersion":
                        desiredDescription = Project_Resources.RuntimeVersion_Description;
                        break;
                    case "FileName":
                        desiredDescription = Project_Resources.FileName_Description;
                        break;
                    case "ConfigurationName":
                        desiredDescription = Project_Resources.Configuration_Description;
                        break;
                    case "HighSpeedCounter1":
                        desiredDescription = Project_Resources.HighSpeedCounter1_Description;
                        break;
                    case "HighSpeedCounter2":
                        desiredDescription = Project_Resources.HighSpeedCounter2_Description;
                        break;
                }

                return desiredDescription;
            }
        }

        // Summary:
        //     Gets the name of the category to which the member belongs.
        //
        // Returns:
        //     The name of the category to which the member belongs. Properties that are not
        //     known get the extraneous properties category.
        public override string Category
        {
            get 
            {
                // This default is never returned, because the default case below always assigns a
                // category.
                string propertyCategory = "NoCategory";

                // Properties share a category by returning the same resource string, so the
                // property editor groups them under one heading.
                switch (_PropertyDescriptor.Name)
                {
                    case "Name":
                        propertyCategory = Project_Resources.Properties_Category;
                        break;
                    case "Description":
                        propertyCategory = Project_Resources.Properties_Category;
                        break;
                    case "GUID":
                        propertyCategory = Project_Resources.Properties_Category;
                        break;
                    case "CreateDate":
                        propertyCategory = Project_Resources.Audit_Category;
                        break;
                    case "CreatedBy":
                        propertyCategory = Project_Resources.Audit_Category;
                        break;
                    case "EditDate":
                        propertyCategory = Project_Resources.Audit_Category;
                        break;
                    case "EditedBy":
                        propertyCategory = Project_Resources.Audit_Category;
                        break;
                    case "MajorVersion":
                        propertyCategory = Project_Resources.Audit_Category;
                        break;
                    case "MinorVersion":
                        propertyCategory = Project_Resources.Audit_Category;
                        break;
                    case "ProductVersion":
                        propertyCategory = Project_Resources.Audit_Category;
                        break;
                    case "FileName":
                        propertyCategory = Project_Resources.Properties_Category;
                        break;
                    case "ConfigurationName":
                        propertyCategory = Project_Resources.Device_Category;
                        break;
                    case "HighSpeedCounter1":
                        propertyCategory = Project_Resources.Device_Category;
                        break;
                    case "HighSpeedCounter2":
                        propertyCategory = Project_Resources.Device_Category;
                        break;
                    // RuntimeVersion is grouped with the device settings, not with the other
                    // version numbers under the audit category.
                    case "RuntimeVersion":
                        propertyCategory = Project_Resources.Device_Category;
                        break;
                    default:
                        // Any property not named above lands in this one category, which gathers
                        // unexpected properties together in the editor.
                        propertyCategory = string.Format("*** Extraneous Properties ***");
                        break;
                }

                return propertyCategory;
            }
        }

        // Summary:
        //     When overridden in a derived class, returns whether resetting an object changes
        //     its value.
        //
        // Parameters:
        //   component:
        //     The component to test for reset capability.

        // Returns:
        //     true if resetting the component changes its value; otherwise, false.
        public override bool CanResetValue(object component)
        {
            // The members from here on only forward to the wrapped descriptor, so value, type and
            // read-only behaviour stay exactly as the project class defines them.
            return _PropertyDescriptor.CanResetValue(component);
        }
        //
        // Summary:
        //     When overridden in a derived class, gets the type of the component this property
        //     is bound to.
        //
        // Returns:
        //     A System.Type that represents the type of component this property is bound
        //     to. When the System.ComponentModel.PropertyDescriptor.GetValue(System.Object)
        //     or System.ComponentModel.PropertyDescriptor.SetValue(System.Object,System.Object)
        //     methods are invoked, the object specified might be an instance of this type.
        public override Type ComponentType
        {
            get 
            {
                return _PropertyDescriptor.ComponentType;
            }
        }

        // Summary:
        //     When overridden in a derived class, gets the current value of the property
        //     on a component.
        //
        // Parameters:
        //   component:
        //     The component with the property for which to retrieve the value.
        //
        // Returns:
        //     The value of a property for a given component.
        public override object GetValue(object component)
        {
            return _PropertyDescriptor.GetValue(component);
        }

        // Summary:
        //     When overridden in a derived class, gets a value indicating whether this property
        //     is read-only.
        //
        // Returns:
        //     true if the property is read-only; otherwise, false.
        public override bool IsReadOnly
        {
            get 
            {
                return _PropertyDescriptor.IsReadOnly;
            }
        }

        // Summary:
        //     When overridden in a derived class, gets the name of the member.
        //
        // Returns:
        //     The name of the member.
        public override string Name
        {
            get 
            {
                return _PropertyDescriptor.Name;
            }
        }

        // Summary:
        //     When overridden in a derived class, gets the type of the property.
        //
        // Returns:
        //     A System.Type that represents the type of the property.
        public override Type PropertyType
        {
            get 
            {
                return _PropertyDescriptor.PropertyType;
            }
        }

        // Summary:
        //     When overridden in a derived class, resets the value for this property of
        //     the component to the default value.
        //
        // Parameters:
        //   component:
        //     The component with the property value that is to be reset to the default
        //     value.
        public override void ResetValue(object component)
        {
            _PropertyDescriptor.ResetValue(component);
        }

        // Summary:
        //     When overridden in a derived class, determines a value indicating whether
        //     the value of this property needs to be persisted.
        //
        // Parameters:
        //   component:
        //     The component with the property to be examined for persistence.
        //
        // Returns:
        //     true if the property should be persisted; otherwise, false.
        public override bool ShouldSerializeValue(object component)
        {
            return _PropertyDescriptor.ShouldSerializeValue(component);
        }

        // Summary:
        //     When overridden in a derived class, sets the value of the component to a
        //     different value.
        //
        // Parameters:
        //   component:
        //     The component with the property value that is to be set.
        //
        //   value:
        //     The new value.
        public override void SetValue(object component, object value)
        {
            _PropertyDescriptor.SetValue(component, value);
        }

        #endregion PropertyDescriptor Members
    }
}
