namespace Valnezo.Controls {
	/// <summary>
	/// Selects which kind of value the pin field collects.
	/// </summary>
	public enum PinFieldMode {
		UserID,
		PinCode
	}
}
