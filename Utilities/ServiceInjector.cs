using System;
using System.Collections.Generic;
using System.Reflection;

namespace Utilities
{
    /// <summary>
    ///     The Service Injector is a very lightweight
    /// dependency injection mechanism. The basic
    /// use is to create objects via this class
    /// statically to inject dependencies added
    /// via the AddService method.
    /// </summary>
    public class ServiceInjector : IServiceProvider
    {
        // this is a singleton pattern
        private static ServiceInjector _this = null;

        // a place to keep our services
        private static List<object> _services = null;

        /// <summary>
        /// Create the singleton instance
        /// </summary>
        static ServiceInjector()
        {
            _this = new ServiceInjector();
            _services = new List<object>();

            _services.Add(_this);
        }

        private ServiceInjector()
        {
        }

        /// <summary>
        /// A service is an object that may
        /// be injected into existing or new
        /// objects via Type Conversion
        /// </summary>
        /// <param name="service">Object to inject</param>
        public static void AddService(object service)
        {
            _services.Add(service);
            foreach (Object o in _services)
            {
                Inject(o);
            }
        }

        /// <summary>
        /// Creates a new instance and injects
        /// dependencies before handing over
        /// ownership to the caller.
        /// </summary>
        /// <param name="type">An instance of this type</param>
        /// <returns></returns>
        public static object Create(Type type)
        {
            object result = Activator.CreateInstance(type);
            Inject(result);
            return result;
        }

        /// <summary>
        /// Creates a new instance and injects
        /// dependencies before handing over
        /// ownership to the caller. This
        /// version will cast the response
        /// to the T type
        /// </summary>
        /// <typeparam name="T">Generic type</typeparam>
        /// <returns></returns>
        public static T Create<T>() where T : new()
        {
            T result = default(T);
            if (result == null)
            {
                result = new T();
            }

            Inject(result);
            return result;
        }

        /// <summary>
        /// Examines the properties on the Object provided
        /// and attempts to inject any that are decorated
        /// with the ServiceDependencyAttribute by
        /// finding a registered service of the property's type.
        /// </summary>
        /// <param name="target">Object to inject dependencies</param>
        public static void Inject(object target)
        {
            PropertyInfo[] properties = target.GetType().GetProperties();
            foreach (PropertyInfo p in properties)
            {
                Attribute[] attributes = System.Attribute.GetCustomAttributes(p);
                foreach (Attribute attr in attributes)
                {
                    if (attr is ServiceDependencyAttribute)
                    {
                        object service = _this.GetService(p.PropertyType);
                        if (service != null)
                        {
                            p.SetValue(target, service, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a service of the type provided as the
        /// generic type. If no Service exists it returns
        /// null
        /// </summary>
        /// <typeparam name="T">Service to return</typeparam>
        /// <returns>The service with assigned dependencies</returns>
        public static T GetService<T>()
        {
            return (T)_this.GetService(typeof(T));
        }

        /// <summary>
        /// This is an IServiceProvider method that allows the
        /// user to request services by passing the type of the
        /// service.
        /// </summary>
        /// <param name="serviceType">Type to retrieve</param>
        /// <returns></returns>
        public object GetService(Type serviceType)
        {
            foreach (object obj in _services)
            {
                Type t = obj.GetType();
                if (serviceType.IsInterface && t.GetInterface(serviceType.Name) != null)
                    return obj;

                if (t == serviceType)
                    return obj;
            }
            return null;
        }
    }

}
