/*
 * Builds the story title window with the injected hideAfterDelay flag and shows it at once.
 */
using strange.extensions.command.impl;

public class ShowStoryTitleCommand : Command
{
    [Inject] public bool hideAfterDelay { get; set; }
    [Inject] public WindowFactory windowFactory { get; set; }

    public override void Execute()
    {
        windowFactory.CreateStoryTitle(hideAfterDelay).Show();
    }
}
