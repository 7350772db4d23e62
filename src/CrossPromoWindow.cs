/*
 * Window that shows a promo image and passes the bundle ID to its button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossPromoWindow : WTFWindow {

	[SerializeField]
	private Image image;

	[SerializeField]
	private CrossPromoBtnView button;

	public void Initialize(Sprite sprite, string bundleID) {
		image.sprite = sprite;
		button.bundleID = bundleID;
	}
}
