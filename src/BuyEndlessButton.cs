/*
 * Button view holding its window, which CloseWindow hides for the mediator.
 */
using VELREVEL.Windows;

public class BuyEndlessButton : WTFButtonView {

	public Window window;

	public void CloseWindow() {
		window.Hide();
	}
}
