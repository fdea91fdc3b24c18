namespace Valnezo.Controls {
	/// <summary>
	/// Named colour styles for controls.
	/// </summary>
	public enum UIColorStyle {
		White,
		LightGrey,
		DarkGrey,
		Red,
		Inset,
		GreenInset,
		Blue,
		Green
	}
}
