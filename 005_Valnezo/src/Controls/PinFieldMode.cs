namespace Valnezo.Controls {
	/// <summary>
	/// Selects which kind of value the pin field collects.
	/// </summary>
	public enum PinFieldMode {
		UserID,
		PinCode,
		// The user number field under the name the admin login uses.
		Text = UserID
	}
}
