using System;
using System.Collections.Generic;

namespace OpenGameEngine.Base
{
    /// <summary>
    /// Add services here that can be accessed everywhere
    /// </summary>
    public class GameServices : IServiceProvider
    {
        protected internal Dictionary<Type, object> _services = new Dictionary<Type, object>();

        /// <summary>
        /// adds services to the dictionary by its type
        /// </summary>
        /// <typeparam name="T">service type</typeparam>
        /// <param name="svc">the reference itself</param>
        public void AddService<T>(T svc) 
        {
            // The key is T, so a service added through an interface type is found by that type.
            // Adding the same type twice throws.
            _services.Add(typeof(T), svc);
        }

        /// <summary>
        /// service locator to catch a service by reference
        /// </summary>
        /// <param name="serviceType">type to find</param>
        /// <returns>the reference</returns>
        public object GetService(Type serviceType)
        {
            object obj = null;
            // An unknown type returns null instead of throwing, as IServiceProvider expects.
            _services.TryGetValue(serviceType, out obj);
            return obj;
        }
    }
}
