/// <summary>
/// A window over the board (story title, endless level switch) that can hide itself after a delay.
/// </summary>
public class GameplayFadeWindow : WTFWindow {

    public const float HIDE_DELAY = 1.5f;

    public bool hideAfterDelay;

    protected override void OnShow() {
        if(hideAfterDelay)
            Invoke("Hide", HIDE_DELAY);
    }
}
