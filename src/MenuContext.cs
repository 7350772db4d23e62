/*
 * Strange IoC context for the menu scene. It binds the menu and levels signals as singletons,
 * pairs each menu view type with its mediator, and registers the scene's LevelProgressFactory
 * instance. Once bindings are done, it asks the cross-promo model to try showing itself.
 */
using UnityEngine;
using strange.extensions.context.impl;
using VELREVEL.Windows;
using VELREVEL.Strange;

public class MenuContext : BIContext
{
	public MenuContext(MonoBehaviour view) : base(view) { }

	protected override void mapBindings()
	{
		// Singletons, so the screens-controller mediator that dispatches these signals and the
		// scroll-snap mediator that listens share one instance.
		injectionBinder.Bind<MenuShownSignal>().ToSingleton();
		injectionBinder.Bind<LevelsShownSignal>().ToSingleton();

		mediationBinder.BindView<LevelBtnView>().ToMediator<LevelBtnMediator>();
		mediationBinder.BindView<StartEndlessButton>().ToMediator<StartEndlessButtonMediator>();
		mediationBinder.BindView<PackTitleView>().ToMediator<PackTitleMediator>();
		mediationBinder.BindView<MenuScreensController>().ToMediator<MenuScreensControllerMediator>();
		mediationBinder.BindView<ScrollRectSnap>().ToMediator<ScrollRectSnapMediator>();
		mediationBinder.BindView<CurrencyCounter>().ToMediator<CurrencyCounterMediator>();
		mediationBinder.BindView<EndlessLockView>().ToMediator<EndlessLockMediator>();

		mediationBinder.BindView<MusicButton>().ToMediator<MusicButtonMediator>();
		mediationBinder.BindView<SFXButton>().ToMediator<SFXButtonMediator>();
		mediationBinder.BindView<CloudButton>().ToMediator<CloudButtonMediator>();
		mediationBinder.BindView<LeaderboardsButton>().ToMediator<LeaderBoardsButtonMediator>();
		mediationBinder.BindView<RemoveAdsButton>().ToMediator<RemoveAdsButtonMediator>();

		// FindObjectOfType runs once at binding time and returns null if no active factory is in
		// the scene yet.
		injectionBinder.Bind<LevelProgressFactory>().ToValue(GameObject.FindObjectOfType<LevelProgressFactory>());
	}

	protected override void postBindings()
	{
		base.postBindings();

		// Base post-binding runs first, so CrossPromoModel is resolved from a completed binder.
		injectionBinder.GetInstance<CrossPromoModel>().TryShow();
	}
}
