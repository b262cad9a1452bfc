/*
 * Platform contract with a single operation: hiding the on-screen keyboard.
 */
namespace ZenreNex
{
	public interface IKeyboardIntraction
    {
		void HideKeyboard();
	}
}
