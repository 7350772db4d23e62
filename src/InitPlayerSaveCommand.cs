/*
 * Initializes the player save with a cloud store tied to the social service and a PlayerPrefs
 * local store. It then signs into the social service if the save's flag asks for it.
 */
using strange.extensions.command.impl;

public class InitPlayerSaveCommand : Command
{
	[Inject] public IPlayerSave playerSave { get; set; }
	[Inject] public VELREVEL.Social.SocialService socialService { get; set; }

	public override void Execute()
	{
		playerSave.Initialize(new BI.Save.AndroidCloudSaveService(PlayerSaveName.NAME, "CLOUD_SAVE_KEY_PLACEHOLDER", socialService), new BI.Save.PlayerPrefsService("LOCAL_SAVE_KEY_PLACEHOLDER"));

		if (playerSave.autoAuthenticateSocial)
			socialService.Authenticate();
	}
}
