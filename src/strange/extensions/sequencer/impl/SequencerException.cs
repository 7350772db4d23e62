using System;
using strange.extensions.sequencer.api;

namespace strange.extensions.sequencer.impl
{
	/// <summary>
	/// A custom exception to be thrown by Sequence
	/// </summary>
	public class SequencerException : Exception
	{
		/// <summary>
		/// Without arguments, type keeps its enum default until assigned through the setter.
		/// </summary>
		public SequencerException()
		{
		}

		public SequencerException(string message, SequencerExceptionType exceptionType) : base(message)
		{
			this.type = exceptionType;
		}

		public SequencerExceptionType type { get; set; }
	}
}
