using strange.extensions.signal.impl;

/// <summary>
/// A win: (stars collected, stars on the level).
/// </summary>
public class LevelCompletedSignal : Signal<Tuple<int, int>>
{
}
