/*
 * Mediator whose view is injected as type T, so subclasses get a typed view.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;

namespace VELREVEL.Strange
{
	public class BIMediator<T> : Mediator
	{
		[Inject]
		public T view { get; set; }

		public BIMediator () { }
	}
}
