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
            // The key is the runtime type of svc, not T. A service added through an interface type
            // is only found by its concrete type. Adding the same type twice throws, and a null
            // svc throws.
            _services.Add(svc.GetType(), svc);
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
