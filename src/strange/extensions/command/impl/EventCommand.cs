using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;

namespace strange.extensions.command.impl
{
	/// <summary>
	/// an ICommand instance handles a single public Execute() method.
	/// Commmands are transient - they are instantiated when required and disposed when they are complete. An ICommandBinder
	/// determines when and how a Command is Executed.
	/// </summary>
	public class EventCommand : Command
	{
		/// <summary>
		/// The context-wide dispatcher is injected by key, and evt is the event that triggered this
		/// command.
		/// </summary>
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set;}

		[Inject]
		public IEvent evt { get; set;}

		public EventCommand ()
		{}

		/// <summary>
		/// These overrides only forward to Command. A retained command stays alive until Release is
		/// called.
		/// </summary>
		public override void Retain()
		{
			base.Retain();
		}
		
		public override void Release()
		{
			base.Release();
		}
	}
}
