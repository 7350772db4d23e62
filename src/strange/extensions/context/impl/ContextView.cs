using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;

namespace strange.extensions.context.impl
{
	/// <summary>
	/// Base view for the traditional MVCS distribution mode.
	/// Place this as a root view of a traditional context (or as a singleton
	/// in a cross-context)
	/// </summary>
	public class ContextView : MonoBehaviour, IContextView, IView
	{
		public ContextView ()
		{
		}

		public IContext context { get; set;}
		
		/// <summary>
		/// Removes this view's context from the first context so nothing still points at a
		/// destroyed view. Skipped if no context was assigned or no first context exists.
		/// </summary>
		protected virtual void OnDestroy()
		{
			if (context != null)
			{
				if (Context.firstContext != null)
				{
					Context.firstContext.RemoveContext(context);
				}
			}
		}
		
		public bool requiresContext { get; set;}
		public bool registeredWithContext { get; set;}
		public bool autoRegisterWithContext { get; set;}
	}
}
