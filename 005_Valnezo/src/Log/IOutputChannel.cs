namespace Valnezo.Log {
	using System;

	/// <summary>
	/// Defines the type of the logged message.
	/// </summary>
	public enum Type {
		/// <summary>
		/// A critical application failure that can not be handled anymore.
		/// </summary>
		Critical,
		/// <summary>
		/// Regular application errors indicate problems but not application failures.
		/// </summary>
		Error,
		/// <summary>
		/// A warning that could result in a failure.
		/// </summary>
		Warning,
		/// <summary>
		/// Regular informative messages.
		/// </summary>
		Info,
		/// <summary>
		/// Information that is required for debugging.
		/// </summary>
		Debug,
		/// <summary>
		/// Finer detail than Debug: traces of single steps.
		/// </summary>
		Trace,
		/// <summary>
		/// What the user does on the screens (views loaded, buttons pressed).
		/// </summary>
		ACTIVITY,
		// The same types under the names other callers use.
		DEBUG = Debug, debug = Debug, TRACE = Trace, Verbose = Trace, FINE = Trace,
		ERROR = Error, error = Error, Warn = Warning, INFO = Info, info = Info, Information = Info,
		Core = ACTIVITY, Library = ACTIVITY, StagnantPad = ACTIVITY
	}

	/// <summary>
	/// Method interface for the event "OnAttach".
	/// </summary>
	/// <param name="Channel">A generic output channel.</param>
	public delegate void AttachOutputChannelHandler(IOutputChannel Channel);

	/// <summary>
	/// Method interface for the event "OnDetach"
	/// </summary>
	public delegate void DetachOutputChannelHandler(IOutputChannel Channel);

	/// <summary>
	/// An output channel attaches to the log manager and receives its messages.
	/// </summary>
	public interface IOutputChannel {
		/// <summary>
		/// Called by the log manager to deliver a message.
		/// </summary>
		void Add(DateTime Time, string Module, string Message, Exception Exception, Type Type);

		/// <summary>
		/// Called by the log manager to deliver a message.
		/// </summary>
		void Add(DateTime Time, string Module, string Message, Type Type);

		/// <summary>
		/// Called by the log manager to deliver a message.
		/// </summary>
		void Add(DateTime Time, string Module, string Message);

		/// <summary>
		/// Called by the log manager to deliver a message.
		/// </summary>
		void Add(CachedItem Item);
	}
}
