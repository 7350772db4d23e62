/*
 * Empty button view type that MenuContext binds to LeaderBoardsButtonMediator.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardsButton : WTFButtonView
{
}
