// Stand-in for the UnityDI container: registrations, resolution and build-up. BuildUp sets each
// [Dependency] property from the container, then calls IDependent.OnInjected. A type registered under
// several interfaces or base classes shares one instance per implementation type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityDI.Providers;
using UnityDI.SceneObjectBinding;

namespace UnityDI
{
    /// <summary>
    /// Each registered type maps to a provider. A SingletonProvider keeps one instance per
    /// implementation type and caches it before BuildUp, so a dependency cycle resolves to that
    /// same instance. RegisterInstance fills that cache in advance. BuildUp walks the class chain
    /// and sets public and non-public [Dependency] properties.
    /// </summary>
    public class Container : IBuilder
    {
        private readonly Dictionary<Type, IProviderWrapper> _providers = new Dictionary<Type, IProviderWrapper>();
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();

        public Container RegisterType<T>() where T : class
        {
            return RegisterType<T, T>();
        }

        public Container RegisterType<TBase, TImpl>() where TImpl : class, TBase
        {
            _providers[typeof(TBase)] = new SingletonProvider(typeof(TImpl));
            return this;
        }

        public Container RegisterInstance<T>(T instance) where T : class
        {
            _singletons[instance.GetType()] = instance;
            _providers[typeof(T)] = new SingletonProvider(instance.GetType());
            return this;
        }

        public Container RegisterProvider<T>(IObjectProvider<T> provider) where T : class
        {
            _providers[typeof(T)] = new ProviderWrapper<T>(provider);
            return this;
        }

        public bool IsRegistered<T>()
        {
            return _providers.ContainsKey(typeof(T));
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type type)
        {
            if (!_providers.TryGetValue(type, out var provider))
                throw new InvalidOperationException("UnityDI: no registration for " + type.FullName);
            return provider.GetObject(this);
        }

        public void BuildUp(object target)
        {
            for (var type = target.GetType(); type != null && type != typeof(object); type = type.BaseType)
                foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(p => p.GetCustomAttribute<DependencyAttribute>() != null))
                    property.SetValue(target, Resolve(property.PropertyType));
            (target as IDependent)?.OnInjected();
        }

        private sealed class SingletonProvider : IProviderWrapper
        {
            private readonly Type _type;

            public SingletonProvider(Type type)
            {
                _type = type;
            }

            public object GetObject(Container container)
            {
                if (container._singletons.TryGetValue(_type, out var instance))
                    return instance;
                instance = Activator.CreateInstance(_type, true);
                container._singletons[_type] = instance;
                container.BuildUp(instance);
                return instance;
            }
        }

        private sealed class ProviderWrapper<T> : IProviderWrapper where T : class
        {
            private readonly IObjectProvider<T> _provider;

            public ProviderWrapper(IObjectProvider<T> provider)
            {
                _provider = provider;
            }

            public object GetObject(Container container)
            {
                return _provider.GetObject(container);
            }
        }
    }
}
