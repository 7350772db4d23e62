// StrangeIoC replacement, mediation, signals and commands. A View registers with the nearest
// ContextView up its parents (else with the first context); each mediator bound to its type is
// added beside it, injected and registered. A signal-bound command is made anew on each dispatch.
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace strange.extensions.mediation.api
{
    public interface IView
    {
        bool requiresContext { get; set; }
        bool registeredWithContext { get; set; }
        bool autoRegisterWithContext { get; set; }
    }

    public interface IMediationBinding
    {
        IMediationBinding ToMediator<T>();
    }

    public interface IMediationBinder
    {
        IMediationBinding BindView<T>();
    }
}

namespace strange.extensions.mediation.impl
{
    public class Mediator : MonoBehaviour
    {
        public virtual void OnRegister() { }
        public virtual void OnRemove() { }
    }

    public class View : MonoBehaviour, IView
    {
        private MVCSContext context;
        internal readonly List<Mediator> mediators = new List<Mediator>();

        public bool requiresContext { get; set; } = true;
        public bool registeredWithContext { get; set; }
        public bool autoRegisterWithContext { get; set; } = true;

        protected virtual void Awake()
        {
            Register();
        }

        protected virtual void Start()
        {
            Register();
        }

        protected virtual void OnDestroy()
        {
            context?.RemoveView(this);
        }

        private void Register()
        {
            if (!autoRegisterWithContext || registeredWithContext)
                return;
            for (var t = transform; t != null && context == null; t = t.parent)
                context = t.GetComponent<ContextView>()?.context as MVCSContext;
            context = context ?? Context.firstContext as MVCSContext;
            if (context == null)
                return;
            registeredWithContext = true;
            context.AddView(this);
        }
    }

    public class MediationBinding : IMediationBinding
    {
        internal readonly List<Type> mediators = new List<Type>();

        public IMediationBinding ToMediator<T>()
        {
            mediators.Add(typeof(T));
            return this;
        }
    }

    public class MediationBinder : IMediationBinder
    {
        private readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();
        private readonly InjectionBinder binder;

        public MediationBinder(InjectionBinder binder)
        {
            this.binder = binder;
        }

        public IMediationBinding BindView<T>()
        {
            var binding = new MediationBinding();
            bindings[typeof(T)] = binding;
            return binding;
        }

        internal void Mediate(View view)
        {
            binder.Inject(view);
            if (!bindings.TryGetValue(view.GetType(), out var binding))
                return;
            foreach (var type in binding.mediators)
            {
                var mediator = (Mediator)view.gameObject.AddComponent(type);
                view.mediators.Add(mediator);
                binder.Inject(mediator, new object[] { view });
                mediator.OnRegister();
            }
        }

        internal void Unmediate(View view)
        {
            foreach (var mediator in view.mediators.ToList())
                mediator.OnRemove();
            // The mediators get OnRemove but stay on the object, whereas StrangeIoC also destroys
            // them.
            view.mediators.Clear();
        }
    }
}

namespace strange.extensions.signal.api
{
    public enum SignalExceptionType
    {
        LISTENER_MISMATCH
    }
}

namespace strange.extensions.signal.impl
{
    /// <summary>Listeners, and the commands bound to the signal, run in the order they were added.</summary>
    public class BaseSignal
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();

        internal void AddCommandListener(Action<object[]> listener) { listeners.Add(listener); }
        internal void RemoveCommandListener(Action<object[]> listener) { listeners.Remove(listener); }

        protected IEnumerable<Delegate> Current()
        {
            return listeners.ToList();
        }
    }

    public class Signal : BaseSignal
    {
        public void AddListener(Action callback) { listeners.Add(callback); }
        public void RemoveListener(Action callback) { listeners.Remove(callback); }

        public void Dispatch()
        {
            foreach (var listener in Current())
            {
                if (listener is Action action)
                    action();
                else
                    ((Action<object[]>)listener)(new object[0]);
            }
        }
    }

    public class Signal<T> : BaseSignal
    {
        public void AddListener(Action<T> callback) { listeners.Add(callback); }
        public void RemoveListener(Action<T> callback) { listeners.Remove(callback); }

        public void Dispatch(T type1)
        {
            foreach (var listener in Current())
            {
                if (listener is Action<T> action)
                    action(type1);
                else
                    ((Action<object[]>)listener)(new object[] { type1 });
            }
        }
    }

    public class Signal<T, U> : BaseSignal
    {
        public void AddListener(Action<T, U> callback) { listeners.Add(callback); }
        public void RemoveListener(Action<T, U> callback) { listeners.Remove(callback); }

        public void Dispatch(T type1, U type2)
        {
            foreach (var listener in Current())
            {
                if (listener is Action<T, U> action)
                    action(type1, type2);
                else
                    ((Action<object[]>)listener)(new object[] { type1, type2 });
            }
        }
    }
}

namespace strange.extensions.command.api
{
    public interface ICommandBinding
    {
        ICommandBinding To<T>();
    }

    public interface ICommandBinder
    {
        ICommandBinding Bind<T>();
    }

    public enum CommandExceptionType
    {
        BAD_CONSTRUCTOR
    }
}

namespace strange.extensions.command.impl
{
    public class Command
    {
        /// <summary>
        /// This is empty here, while StrangeIoC's base Execute throws, so each command there must
        /// override it.
        /// </summary>
        public virtual void Execute() { }
        /// <summary>
        /// Retain and Release do nothing here, whereas in StrangeIoC a retained command stays in
        /// progress until Release.
        /// </summary>
        public virtual void Retain() { }
        public virtual void Release() { }
    }

    public class CommandBinding : ICommandBinding
    {
        private readonly CommandBinder binder;
        internal readonly Type trigger;

        internal CommandBinding(CommandBinder binder, Type trigger)
        {
            this.binder = binder;
            this.trigger = trigger;
        }

        public ICommandBinding To<T>()
        {
            binder.Map(trigger, typeof(T));
            return this;
        }
    }

    public class CommandBinder : ICommandBinder
    {
        [Inject]
        public ICrossContextInjectionBinder injectionBinder { get; set; }

        protected readonly List<Action> releases = new List<Action>();

        public ICommandBinding Bind<T>()
        {
            return new CommandBinding(this, typeof(T));
        }

        /// <summary>
        /// On a plain CommandBinder, To connects nothing, so no command runs; only
        /// SignalCommandBinder links a trigger to its commands.
        /// </summary>
        internal virtual void Map(Type trigger, Type command) { }

        /// <summary>A new command each time: the trigger's values go to its properties of their types.</summary>
        internal void Run(Type command, object[] values)
        {
            var instance = (Command)Activator.CreateInstance(command);
            ((InjectionBinder)injectionBinder).Inject(instance, values);
            instance.Execute();
        }

        internal void ReleaseAll()
        {
            foreach (var release in releases)
                release();
            releases.Clear();
        }
    }

    public class SignalCommandBinder : CommandBinder
    {
        /// <summary>Listens to the bound signal instance, bound as a singleton if it was not.</summary>
        internal override void Map(Type trigger, Type command)
        {
            var binder = (InjectionBinder)injectionBinder;
            if (binder.GetBinding(trigger) == null)
                binder.Bind(trigger).ToSingleton();
            var signal = (BaseSignal)binder.GetInstance(trigger);
            Action<object[]> listener = values => Run(command, values);
            signal.AddCommandListener(listener);
            releases.Add(() => signal.RemoveCommandListener(listener));
        }
    }
}

namespace strange.extensions.sequencer.api
{
    public enum SequencerExceptionType
    {
        COMMAND_USED_IN_SEQUENCE
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
    public interface IEvent { }

    public interface IEventDispatcher { }
}

namespace strange.extensions.dispatcher.eventdispatcher.impl { }
namespace strange.extensions.implicitBind.api { }
namespace strange.extensions.implicitBind.impl { }
namespace strange.extensions.promise.impl { }
namespace strange.extensions.pool.impl { }
