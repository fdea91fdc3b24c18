namespace Valnezo {
	using System.Drawing.Imaging;
	using System.IO.Compression;
	using System.Management;
	using System.Runtime.CompilerServices;
	using System.Security.Cryptography;
	using QRCoder;
	using QRCoder.Exceptions;

	/// <summary>
	/// The error level, available log levels.
	/// </summary>
	public enum ErrorLevel {
		/// <summary>
		/// Will not be logged.
		/// </summary>
		DEBUG = 0,

		/// <summary>
		/// Will be logged if logging of information is enabled.
		/// </summary>
		INFO = 1,

		/// <summary>
		/// A warning that could affect the intended functionality.
		/// If enabled in settings it will trigger a message box.
		/// </summary>
		WARNING = 2,

		/// <summary>
		/// A critical error, something went really wrong.
		/// In debug mode it will trigger a message box.
		/// </summary>
		CRITICAL = 3
	}
}
