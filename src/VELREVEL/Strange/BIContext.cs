/*
 * Runs Strange's MVCS setup for a MonoBehaviour view but replaces the command binder with
 * SignalCommandBinder, so commands are triggered by signals.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.sequencer.impl;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.implicitBind.impl;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using strange.extensions.promise.impl;
using strange.extensions.injector.impl;
using strange.extensions.implicitBind.api;
using strange.extensions.pool.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VELREVEL.Strange
{
	public class BIContext : MVCSContext
	{
		public BIContext(MonoBehaviour view) : base(view, true)
		{ }

		
		override protected void addCoreComponents()
		{
			base.addCoreComponents();
			// The base call has already bound ICommandBinder, so the old binding is removed before
			// rebinding; this must come after base.addCoreComponents().
			injectionBinder.Unbind<ICommandBinder>();
			injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
		}
	}

}
