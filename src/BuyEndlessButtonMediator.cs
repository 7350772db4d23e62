/*
 * Starts the purchase of the endless product from a button, and keeps the button and its window in
 * step with the saved unlock flag.
 */
using VELREVEL.Windows;
using strange.extensions.mediation.impl;
using UnityEngine;
using BI.Purchaser;

public class BuyEndlessButtonMediator : ButtonMediator<BuyEndlessButton> {

	[Inject]
	public IPlayerSave playerSave { get; set; }

	[Inject]
	public OnPlayerSaveChangeSignal playerSaveChangeSignal { get; set; }

	public const string PRODUCT_ID = "endless";

	protected override void OnClick() {
		Purchaser.Buy(PRODUCT_ID, OnPurchase);
	}

	/// <summary>
	/// A paid answer unlocks endless; the save's change reaches OnChange.
	/// </summary>
	void OnPurchase(bool paid, string receipt) {
		if(paid)
			playerSave.endlessUnlocked = true;
	}

	public override void OnRegister() {
		base.OnRegister();
		// If endless is already unlocked at registration, the button starts disabled.
		view.interactable = !playerSave.endlessUnlocked;
		playerSaveChangeSignal.AddListener(OnChange);
	}

	/// <summary>
	/// Runs on every save change, so the button re-enables if the flag is cleared, and the window
	/// closes once endless is unlocked.
	/// </summary>
	public void OnChange() {
		view.interactable = !playerSave.endlessUnlocked;
		if(playerSave.endlessUnlocked) {
			view.CloseWindow();
		}
	}

	public override void OnRemove() {
		// The listener is removed before base teardown, so later save changes no longer reach this
		// mediator's view.
		playerSaveChangeSignal.RemoveListener(OnChange);
		base.OnRemove();
	}
}
