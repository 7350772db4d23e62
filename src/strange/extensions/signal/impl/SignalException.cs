using System;
using strange.extensions.signal.api;

namespace strange.extensions.signal.impl
{
	/// <summary>
	/// A custom exception to be thrown by Signal
	/// </summary>
	public class SignalException : Exception
	{
		public SignalException()
		{
		}

		/// <summary>
		/// The message goes to the base Exception; the failure kind is kept in type.
		/// </summary>
		public SignalException(string message, SignalExceptionType exceptionType) : base(message)
		{
			this.type = exceptionType;
		}

		public SignalExceptionType type { get; set; }
	}
}
