/*
 * Builds the game's windows from inspector prefabs and fills them from injected services: the
 * player save, level data, progression counts and pack colors. Result windows are chosen by mode
 * and by whether the level has stars, and story ones carry currency data for the solved-count
 * counter. Pack windows take their colors from a pack and the one before it. Each method returns
 * the new instance, and none of them shows it.
 */
using BI.Backend;
using UnityEngine;
using Object = UnityEngine.Object;
using VELREVEL.Windows;
using strange.extensions.injector.api;

public class WindowFactory : MonoBehaviour {

    #region References

    /// <summary>
    /// An unassigned prefab breaks only the create method that uses it.
    /// </summary>
    [SerializeField]
    CrownResultWindow storyCrownResultPrefab;

    [SerializeField]
    StarsResultWindow storyStarsResultPrefab;

    [SerializeField]
    CrownResultWindow endlessResultPrefab;

    [SerializeField]
    GameplayFadeWindow storyTitlePrefab;

    [SerializeField]
    GameplayFadeWindow endlessLevelSwitchPrefab;

    [SerializeField]
    LevelPackLockedWindow levelPackLockedPrefab;

    [SerializeField]
    LevelPackLockedWindow endlessLockedPrefab;

    [SerializeField]
    Window solutionsPrefab;

    [SerializeField]
    LevelPackUnlockedWindow levelPackUnlockedPrefab;

    [SerializeField]
    LevelPackUnlockedWindow endlessUnlockedPrefab;

    [SerializeField]
    BuyHintsWindow buyHintsWindowPrefab;

    [SerializeField]
    Window authenticationFailedWindowPrefab;

	[SerializeField]
	CrossPromoWindow crossPromoWindowPrefab;

    /// <summary>
    /// These are set by injection, so the create methods can run only after the factory has been
    /// injected.
    /// </summary>
    [Inject]
    public IPlayerSave playerSave { get; set; }

    [Inject]
    public LevelProvider levelProvider { get; set; }

    [Inject]
    public ProgressionController progressionController { get; set; }

    [Inject]
    public ColorConfigProvider colorConfigProvider { get; set; }

    #endregion

    #region Result windows

    /// <summary>
    /// Story with stars.second above zero gives a stars window, other story levels get a crown
    /// window, and endless gets a crown window without data. Any other mode, such as Editor,
    /// returns null.
    /// </summary>
    public ResultWindow CreateResultWindow(LevelCompletedData data) {
        ResultWindow resultWindow = null;
        switch(data.mode) {
            case GameplayMode.Story:
                if(data.stars.second > 0)
                    resultWindow = CreateStoryStarsResult(data);
                else
                    resultWindow = CreateStoryCrownResult(data);
                break;
            case GameplayMode.Endless:
                resultWindow = CreateEndlessResult();
                break;
        }
        return resultWindow;
    }

    CrownResultWindow CreateStoryCrownResult(LevelCompletedData data) {
        ResultWindowData resultWindowData = null;
        // Currency data exists only for a first solve. When it is left null, CrownResultWindow
        // skips the currency animation.
        if(data.solvedFirstTime) {
            //solved first time
            Tuple<int, int> solvedCount = progressionController.CountSolutions(data.packID);
            resultWindowData = new ResultWindowData();
            // Here solvedFirstTime holds, so start is one below end: counts of (5, 12) give 4 to 5
            // out of 12.
            resultWindowData.startCurrency = data.solvedFirstTime ? solvedCount.first - 1 : solvedCount.first;
            resultWindowData.endCurrency = solvedCount.first;
            resultWindowData.maxCurrency = solvedCount.second;
            resultWindowData.color = colorConfigProvider.GetConfig().fontColor;
        }
        CrownResultWindow resultWindow = Instantiate(storyCrownResultPrefab);
        resultWindow.Initialize(resultWindowData);
        return resultWindow;
    }

    StarsResultWindow CreateStoryStarsResult(LevelCompletedData data) {
        Tuple<int, int> solvedCount = progressionController.CountSolutions(data.packID);
        StarsResultWindowData resultWindowData = new StarsResultWindowData();
        // stars.first is the number of stars popped in, and also the solution slot animated on a
        // first solve.
        resultWindowData.starCount = data.stars.first;
        resultWindowData.animateSolution = data.solvedFirstTime;
        // A first solve counts up from one below the current total. A repeat has start equal to
        // end, for example 5 to 5.
        resultWindowData.startCurrency = data.solvedFirstTime ? solvedCount.first - 1 : solvedCount.first;
        resultWindowData.endCurrency = solvedCount.first;
        resultWindowData.maxCurrency = solvedCount.second;
        resultWindowData.color = colorConfigProvider.GetConfig().fontColor;

        StarsResultWindow resultWindow = Instantiate(storyStarsResultPrefab);
        resultWindow.Initialize(resultWindowData);

        // The slots show the saved state. On a first solve, the window later resets and animates
        // the slot at starCount.
        LevelObject level = levelProvider.GetStoryLevel(data.packID, data.levelID);
        LevelSolutionsUtils.SetupLevelSolutionsView(resultWindow.levelSolutions, playerSave, level);
        
        return resultWindow;
    }

    CrownResultWindow CreateEndlessResult() {
        // Initialize is not called, so data stays null and no currency animation runs.
        CrownResultWindow resultWindow = Instantiate(endlessResultPrefab);
        return resultWindow;
    }

    #endregion

    public GameplayFadeWindow CreateStoryTitle(bool hideAfterDelay) {
        GameplayFadeWindow window = Instantiate(storyTitlePrefab);
        window.hideAfterDelay = hideAfterDelay;
        return window;
    }

    public GameplayFadeWindow CreateEndlessLevelSwitch() {
        GameplayFadeWindow window = Instantiate(endlessLevelSwitchPrefab);
        // Unlike the story title, the caller cannot choose hideAfterDelay here.
        window.hideAfterDelay = false;
        return window;
    }

    public LevelPackLockedWindow CreateLevelPackLocked(int packID) {
        // An out-of-range ID logs a warning and returns null, so callers must check the result.
        if(packID < 0 || packID >= levelProvider.storyPacks.Count) {
            Debug.LogWarning("[WindowFactory] PackID incorrect: " + packID);
            return null;
        }
        // The lock and message take this pack's color, and the world and count texts take the
        // previous pack's.
        ColorConfig prevColorConfig = colorConfigProvider.GetConfig(packID - 1);
        ColorConfig colorConfig = colorConfigProvider.GetConfig(packID);

        LevelPackLockedWindow window = Instantiate(levelPackLockedPrefab);
        // Compares this pack's levelsToUnlock against the previous pack's max story level ID, or 0
        // if that pack is locked. Pack 2 needing 10 with pack 1 at 4 shows World 2 and 10(4).
        window.Initialize(colorConfig.fontColor, prevColorConfig.fontColor,
            levelProvider.storyPacks[packID].levelsToUnlock,
            playerSave.IsStoryPackUnlocked(packID - 1) ? playerSave.GetMaxStoryLevelID(packID - 1) : 0,
            packID - 1, packID);
        return window;
    }

	public LevelPackLockedWindow CreateEndlessLocked() {
		// Endless uses ENDLESS_PACK as both the previous and the target pack, so the world text
		// reads ENDLESS_PACK + 1 and the try button gets that ID. The count is that pack's max
		// level ID, with no unlock check.
		ColorConfig colorConfig = colorConfigProvider.GetConfig(ProgressionController.ENDLESS_PACK);
		LevelPackLockedWindow window = Instantiate(endlessLockedPrefab);
		window.Initialize(colorConfigProvider.GetEndlessColor(), colorConfig.fontColor,
            ProgressionController.ENDLESS_LEVELS_TO_UNLOCK,
            playerSave.GetMaxStoryLevelID(ProgressionController.ENDLESS_PACK),
            ProgressionController.ENDLESS_PACK, ProgressionController.ENDLESS_PACK);
		return window;
	}

    public Window CreateSolutions() {
        Window window = Instantiate(solutionsPrefab);
        return window;
    }

    public LevelPackUnlockedWindow CreateLevelPackUnlocked(int unlockedPackID) {
        // Reversed from the locked window: the message takes the previous pack's color, and the
        // world name takes the unlocked pack's.
        ColorConfig prevColorConfig = colorConfigProvider.GetConfig(unlockedPackID - 1);
        ColorConfig colorConfig = colorConfigProvider.GetConfig(unlockedPackID);

        LevelPackUnlockedWindow window = Instantiate(levelPackUnlockedPrefab);
        window.Initialize(prevColorConfig.fontColor, colorConfig.fontColor, unlockedPackID);
        return window;
    }

	public LevelPackUnlockedWindow CreateEndlessUnlocked() {
		ColorConfig prevColorConfig = colorConfigProvider.GetConfig(ProgressionController.ENDLESS_PACK);
		Color endlessColor = colorConfigProvider.GetEndlessColor();
		LevelPackUnlockedWindow window = Instantiate(endlessUnlockedPrefab);
		// -1 keeps the prefab's world text, and the endless color goes to that text.
		window.Initialize(prevColorConfig.fontColor, endlessColor, -1);
		return window;
	}

	public BuyHintsWindow CreateBuyHintsWindow() {
		BuyHintsWindow window = Instantiate(buyHintsWindowPrefab);
        return window;
    }

    public Window CreateAuthenticationFailedWindow() {
        Window window = Instantiate(authenticationFailedWindowPrefab);
        return window;
    }

	public CrossPromoWindow CreateCrossPromoWindow(CrossPromoData crossPromoData) {
		CrossPromoWindow window = Instantiate(crossPromoWindowPrefab);
		// The sprite and bundle ID pass straight through to the window.
		window.Initialize(crossPromoData.sprite, crossPromoData.bundleID);
		return window;
	}
}
