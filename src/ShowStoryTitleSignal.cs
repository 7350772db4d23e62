using strange.extensions.signal.impl;

/// <summary>
/// Shows the story level's title window; true hides it after a delay.
/// </summary>
public class ShowStoryTitleSignal : Signal<bool>
{
}
