/*
 * Contract for input fields that are fed one character at a time and cleared by Reset.
 */
namespace Valnezo.Controls {
	using System.Windows.Forms;

	public interface INumberField {
		void AddNumber(char number);

		void Reset();
	}
}
