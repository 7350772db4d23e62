// Small working replacement for StrangeIoC (no registry serves it): contexts, cross-context
// injection, mediation, signals and signal-bound commands. The files under src/strange are the
// library's own and are used by it.
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
    public interface IContext
    {
        IContext Start();
        IContext RemoveContext(IContext context);
    }

    public interface IContextView
    {
        IContext context { get; set; }
    }

    public enum ContextKeys
    {
        CONTEXT_DISPATCHER
    }

    public enum ContextExceptionType
    {
        NO_CONTEXT
    }
}

namespace strange.extensions.context.impl
{
    public class Context : IContext
    {
        public static IContext firstContext { get; private set; }

        public MonoBehaviour contextView { get; private set; }

        /// <summary>Records the view and adds the core components; the bindings are mapped in Start.</summary>
        public Context(MonoBehaviour view, bool autoMapping)
        {
            contextView = view;
            // Only the first context is recorded here, and later ones are not linked to it; in
            // StrangeIoC a later context is added to the first with AddContext.
            if (firstContext == null)
                firstContext = this;
            addCoreComponents();
        }

        protected virtual void addCoreComponents() { }
        protected virtual void mapBindings() { }
        protected virtual void postBindings() { }

        public virtual IContext Start()
        {
            // This stub's Start only maps and posts the bindings; StrangeIoC's also creates the
            // core components and launches the context.
            mapBindings();
            postBindings();
            return this;
        }

        public virtual IContext RemoveContext(IContext context)
        {
            (context as Context)?.OnRemove();
            if (context == firstContext)
                firstContext = null;
            return this;
        }

        protected virtual void OnRemove() { }
    }

    public class MVCSContext : Context
    {
        private InjectionBinder binder;
        private MediationBinder mediation;
        private readonly List<View> pendingViews = new List<View>();
        private bool started;

        public MVCSContext(MonoBehaviour view, bool autoMapping) : base(view, autoMapping) { }

        public ICrossContextInjectionBinder injectionBinder { get { return binder; } }
        public IMediationBinder mediationBinder { get { return mediation; } }
        public ICommandBinder commandBinder { get { return binder.GetInstance<ICommandBinder>(); } }

        protected override void addCoreComponents()
        {
            var first = firstContext as MVCSContext;
            binder = new InjectionBinder(first == null || first == this ? new Dictionary<Type, InjectionBinding>() : first.binder.crossBindings);
            binder.Bind<ICrossContextInjectionBinder>().ToValue(binder);
            binder.Bind<ICommandBinder>().To<CommandBinder>().ToSingleton();
            mediation = new MediationBinder(binder);
        }

        /// <summary>Views that registered before the bindings were mapped are mediated now.</summary>
        protected override void postBindings()
        {
            started = true;
            foreach (var view in pendingViews.ToList())
            {
                if (view != null)
                    mediation.Mediate(view);
            }
            pendingViews.Clear();
        }

        /// <summary>A view is mediated once the scene or clone it came with is awake.</summary>
        internal void AddView(View view)
        {
            if (started)
                Engine.WhenBuilt(() => mediation.Mediate(view));
            else
                pendingViews.Add(view);
        }

        internal void RemoveView(View view)
        {
            pendingViews.Remove(view);
            mediation.Unmediate(view);
        }

        /// <summary>A context's command bindings end with it.</summary>
        protected override void OnRemove()
        {
            (binder.GetBinding(typeof(ICommandBinder))?.GetValue() as CommandBinder)?.ReleaseAll();
        }
    }
}
