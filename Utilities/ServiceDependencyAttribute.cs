using System;

namespace Utilities
{
    /// <summary>
    /// Use this attribute to mark properties that
    /// using the Service Injector should populate
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ServiceDependencyAttribute : Attribute
    {
        /// <summary>
        /// Takes no data; the attribute only marks properties, and only properties are allowed.
        /// </summary>
        public ServiceDependencyAttribute()
        {
        }
    }
}
