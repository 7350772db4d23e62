/*
 * Shows the endless-mode lock overlay until the save reports endless unlocked. It checks once when
 * registered and again on every save change.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

public class EndlessLockMediator : Mediator
{
    [Inject] public EndlessLockView view { get; set; }
    [Inject] public IPlayerSave playerSave { get; set; }

    public override void OnRegister()
    {
        playerSave.OnChange += Refresh;
        Refresh();
    }

    public override void OnRemove()
    {
        playerSave.OnChange -= Refresh;
    }

    void Refresh()
    {
        view.gameObject.SetActive(!playerSave.endlessUnlocked);
    }
}
