/*
 * Clicking the button only hides the window its view references.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

public class GotItButtonMediator : ButtonMediator<GotItButton> {

	protected override void OnClick() {
		view.CloseWindow();
	}
}
