/*
 * On click, records the bundle as clicked in the save, then opens the URL StoreURL builds for it.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

public class CrossPromoBtnMediator : ButtonMediator<CrossPromoBtnView> {

	[Inject]
	public IPlayerSave playerSave { get; set; }

	protected override void OnClick() {
		playerSave.SetCrossPromoClicked(view.bundleID);
		Application.OpenURL(StoreURL.GetStoreURL(view.bundleID));
	}
}
