namespace Valnezo.Forms {
	/// <summary>
	/// Implemented by forms that show progress of a long upload.
	/// </summary>
	public interface ProgressHandlingFormInterface {

		/// <summary>
		/// ProgressCallback function, called during long running process execution
		/// </summary>
		/// <param name="name">File name of current UPLOAD job</param>
		/// <param name="total">Total file size to upload</param>
		/// <param name="progress">Currenty uploaded file size</param>
		void ProgressCallback(string name, uint total, uint progress, bool finished = false);
	}
}
