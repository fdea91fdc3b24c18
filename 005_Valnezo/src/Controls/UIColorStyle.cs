/*
 * Named colour styles for controls, with aliases mapped onto eight base styles.
 */
namespace Valnezo.Controls {
	public enum UIColorStyle {
		White,
		LightGrey,
		DarkGrey,
		Red,
		Inset,
		GreenInset,
		Blue,
		Green,
		// The same styles under the names other screens use.
		LightGray = LightGrey, Secondary = LightGrey, FilterInactive = LightGrey,
		/// <summary>
		/// Aliases share a value with their base, so comparisons treat, for example, Yellow and
		/// DarkGrey as equal.
		/// </summary>
		MediumGray = DarkGrey, Bg2 = DarkGrey, Inactive = DarkGrey, CategoryInactive = DarkGrey, FilterDisabled = DarkGrey, Yellow = DarkGrey,
		Main = Blue, InActive = Blue, FilterActive = Blue,
		Active = GreenInset, Selected = GreenInset, Orange = GreenInset,
		Danger = Red, SecondaryHighlight = Red, Success = Green
	}
}
