namespace Valnezo.RemoteDatabase {
	/// <summary>
	/// Interface for a database record with important implementations.
	/// </summary>
	public interface IRecord {
		/// <summary>
		/// Writes the record to the remote database.
		/// </summary>
		void Save();
		void Delete();
	}
}
