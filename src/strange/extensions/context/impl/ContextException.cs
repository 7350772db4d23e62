/*
 * Exception for context errors carrying a ContextExceptionType; the parameterless constructor
 * leaves type at its default.
 */
using System;
using strange.extensions.context.api;

namespace strange.extensions.context.impl
{
	public class ContextException : Exception
	{
		public ContextExceptionType type { get; set;}

		public ContextException()
		{}

		public ContextException(string message, ContextExceptionType exceptionType) : base(message)
		{
			type = exceptionType;
		}
	}

}
