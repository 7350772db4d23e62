using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A story pack: its name, the progress in the previous pack that unlocks it, and its levels (the
/// names of level assets beside it).
/// </summary>
public class StoryPack : ScriptableObject
{
    public string packName;
    public int levelsToUnlock;
    public List<string> levels;
}
