/*
 * Fills the pack title view with the pack's name and font colour when registered and whenever the
 * view reports a new page, using the colour config for that pack.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class PackTitleMediator : Mediator
{
	[Inject] public PackTitleView view { get; set; }
	[Inject] public LevelProvider levelProvider { get; set; }
	[Inject] public ColorConfigProvider colorConfigProvider { get; set; }

	ColorConfig colorConfig;

	public override void OnRegister()
	{
		view.OnChange += OnChange;

		colorConfig = colorConfigProvider.GetConfig(view.packID);

		// Pack IDs above 3 get a placeholder name and never index storyPacks; IDs 0 to 3 read the
		// story pack's name.
		view.packName = view.packID > 3 ? "soon?" : levelProvider.storyPacks[view.packID].packName;
		view.color = colorConfig.fontColor;
	}

	void OnChange(int packID)
	{
		colorConfig = colorConfigProvider.GetConfig(packID);

		// view.packID already equals packID here, because the view stores the page before raising
		// OnChange.
		view.packName = view.packID > 3 ? "soon?" : levelProvider.storyPacks[packID].packName;
		view.color = colorConfig.fontColor;
		view.SetView();
	}

	public override void OnRemove()
	{
		view.OnChange -= OnChange;
	}
}
