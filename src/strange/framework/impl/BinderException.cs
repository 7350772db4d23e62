using System;
using strange.framework.api;

namespace strange.framework.impl
{
	/// <summary>
	/// An Exception to be raised by Binder
	/// </summary>
	public class BinderException : Exception
	{
		public BinderException()
		{
		}

		/// <summary>
		/// The message goes to the base Exception; the failure kind is kept in type.
		/// </summary>
		public BinderException(string message, BinderExceptionType exceptionType) : base(message)
		{
			this.type = exceptionType;
		}

		public BinderExceptionType type { get; set; }
	}
}
