// Stand-in for the IOC container of the outside helper library DuiHelpers (not available).
// Register<I,T>() names the class behind an interface; GetInstance/GetService build it on the
// first request and then hand out that one shared instance. An unregistered interface gives null.
using System;
using System.Collections.Generic;

namespace DuiHelpers
{
    public class IOC
    {
        public static IOC Default { get; } = new IOC();

        private readonly Dictionary<Type, Type> types = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public void Register<TInterface, TImplementation>() where TImplementation : TInterface
        {
            lock (types)
            {
                types[typeof(TInterface)] = typeof(TImplementation);
                instances.Remove(typeof(TInterface));
            }
        }

        public T GetInstance<T>()
        {
            lock (types)
            {
                if (!instances.TryGetValue(typeof(T), out object instance))
                {
                    if (!types.TryGetValue(typeof(T), out Type type))
                        return default(T);
                    instance = Activator.CreateInstance(type, true);
                    instances[typeof(T)] = instance;
                }
                return (T)instance;
            }
        }

        public T GetService<T>()
        {
            return GetInstance<T>();
        }
    }
}
