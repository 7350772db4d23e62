/*
 * Colors an unlocked-pack window's message and world name, and sets the one-based world number.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPackUnlockedWindow : WTFWindow {

    [SerializeField]
    Text msgText;

    [SerializeField]
    Text worldText;

    public void Initialize(Color currentPackColor, Color unlockedPackColor, int unlockedPackID) {
        msgText.color = currentPackColor;
        worldText.color = unlockedPackColor;
        // A negative ID, as the factory passes for endless, keeps the prefab's world text.
        if(unlockedPackID >= 0)
            worldText.text = "World " + (unlockedPackID + 1).ToString();
    }
}
