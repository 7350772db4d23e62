/*
 * Fills the level-number view from gameplay info and the color config when the mediator registers.
 */
using strange.extensions.mediation.impl;

public class EndlessLevelNumberMediator : Mediator
{
    [Inject]
    public EndlessLevelNumberView view { get; set; }

    [Inject]
    public CurrentGameplayInfo gameplayInfo { get; set; }

    [Inject]
    public ColorConfigProvider colorConfigProvider { get; set; }

    public override void OnRegister()
    {
        // The stored endless ID is zero-based, and the view adds one when it displays it.
        view.levelID = gameplayInfo.endlessLvlID;
        view.color = colorConfigProvider.GetConfig().fontColor;
        view.SetView();
    }
}
