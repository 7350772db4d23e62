// StrangeIoC replacement, injection: bindings by type (new instance, singleton or value), shared
// with every context through the first context's binder when marked CrossContext. Injection fills
// [Inject] properties, then runs [PostConstruct] methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using strange.extensions.injector.api;

[AttributeUsage(AttributeTargets.Property)]
public class Inject : Attribute
{
    /// <summary>
    /// The name is stored but never read, so lookups go by type alone, whereas StrangeIoC uses it
    /// to pick a binding made with ToName.
    /// </summary>
    public object name;

    public Inject() { }

    public Inject(object name)
    {
        this.name = name;
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class PostConstruct : Attribute { }

namespace strange.framework.api
{
    public enum BinderExceptionType
    {
        CONFLICT_IN_BINDER
    }
}

namespace strange.extensions.injector.api
{
    public interface IInjector
    {
        object Inject(object target);
    }

    public interface IInjectionBinding
    {
        IInjectionBinding To<T>();
        IInjectionBinding ToSingleton();
        IInjectionBinding ToValue(object o);
        IInjectionBinding CrossContext();
        IInjectionBinding Weak();
    }

    public interface ICrossContextInjectionBinder
    {
        IInjector injector { get; }
        IInjectionBinding Bind<T>();
        void Unbind<T>();
        T GetInstance<T>();
    }
}

namespace strange.extensions.injector.impl
{
    public class InjectionException : Exception
    {
        public InjectionException(string message) : base(message) { }
    }

    public class InjectionBinding : IInjectionBinding
    {
        private readonly InjectionBinder binder;
        private readonly Type key;
        private Type valueType;
        private object value;
        private bool singleton, isValue, valueInjected;

        internal InjectionBinding(InjectionBinder binder, Type key)
        {
            this.binder = binder;
            this.key = key;
        }

        public IInjectionBinding To<T>()
        {
            valueType = typeof(T);
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            singleton = true;
            return this;
        }

        public IInjectionBinding ToValue(object o)
        {
            isValue = true;
            value = o;
            return this;
        }

        public IInjectionBinding CrossContext()
        {
            binder.bindings.Remove(key);
            binder.crossBindings[key] = this;
            return this;
        }

        /// <summary>Every later binding of a key replaces the earlier one here, weak or not.</summary>
        public IInjectionBinding Weak()
        {
            return this;
        }

        /// <summary>A value is injected once, when it is first handed out.</summary>
        internal object GetValue()
        {
            if (isValue)
            {
                if (!valueInjected && value != null)
                {
                    valueInjected = true;
                    binder.Inject(value);
                }
                return value;
            }
            if (singleton && value != null)
                return value;
            var type = valueType ?? key;
            if (type.IsAbstract)
                throw new InjectionException("No concrete type bound for " + key);
            // Only a parameterless constructor is called, while StrangeIoC can also fill
            // constructor arguments from its bindings.
            var instance = Activator.CreateInstance(type);
            if (singleton)
                value = instance;
            binder.Inject(instance);
            return instance;
        }
    }

    public class InjectionBinder : ICrossContextInjectionBinder, IInjector
    {
        internal readonly Dictionary<Type, InjectionBinding> bindings = new Dictionary<Type, InjectionBinding>();
        internal readonly Dictionary<Type, InjectionBinding> crossBindings;

        public InjectionBinder(Dictionary<Type, InjectionBinding> crossBindings)
        {
            this.crossBindings = crossBindings;
        }

        public IInjector injector { get { return this; } }

        public IInjectionBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        internal InjectionBinding Bind(Type key)
        {
            var binding = new InjectionBinding(this, key);
            bindings[key] = binding;
            return binding;
        }

        public void Unbind<T>()
        {
            bindings.Remove(typeof(T));
        }

        /// <summary>A binding in the context wins over a cross-context one.</summary>
        internal InjectionBinding GetBinding(Type key)
        {
            if (bindings.TryGetValue(key, out var binding) || crossBindings.TryGetValue(key, out binding))
                return binding;
            return null;
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T));
        }

        internal object GetInstance(Type key)
        {
            var binding = GetBinding(key);
            if (binding == null)
                throw new InjectionException("No binding for " + key);
            return binding.GetValue();
        }

        public object Inject(object target)
        {
            return Inject(target, null);
        }

        /// <summary>The given values go to the properties of their types; the rest come from the bindings.</summary>
        internal object Inject(object target, IList<object> values)
        {
            var properties = target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(p => p.IsDefined(typeof(Inject), true) && p.CanWrite);
            foreach (var property in properties)
            {
                var given = values?.FirstOrDefault(v => v != null && property.PropertyType.IsInstanceOfType(v));
                property.SetValue(target, given ?? GetInstance(property.PropertyType));
            }
            foreach (var method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!method.IsDefined(typeof(PostConstruct), true))
                    continue;
                try
                {
                    method.Invoke(target, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            return target;
        }
    }
}
