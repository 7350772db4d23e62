using UnityEngine;
using System;
using strange.extensions.context.api;
using strange.extensions.context.impl;

namespace VELREVEL.Strange
{
	/// <summary>
	/// Bases context for the traditional MVCS distribution mode.
	/// Place this as a root view of a traditional context (or as a singleton
	/// in a cross-context)
	/// </summary>
	public class BIContextView<T> : ContextView where T : BIContext
	{
		public BIContextView()
		{ }
		
		void Awake()
		{
			// T needs a public constructor that takes this view. Otherwise Activator throws
			// MissingMethodException.
			context = (T)System.Activator.CreateInstance(typeof(T), this);
		}
		
		
		void Start()
		{
			// The context is built in Awake and started in Start, so every Awake has run before
			// startup.
			context.Start();
		}
	}
}
