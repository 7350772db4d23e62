/*
 * Button view holding the window that its CloseWindow method hides.
 */
using VELREVEL.Windows;

public class GotItButton : WTFButtonView {

	public Window window;

	public void CloseWindow() {
		window.Hide();
	}
}
