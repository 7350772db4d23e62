/*
 * Fills a locked-pack window: the lock and the message use the locked pack's color, while the
 * world name and the counts use the previous pack's.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPackLockedWindow : WTFWindow {

	[SerializeField]
    Image lockImage;

    [SerializeField]
    Text msgText;

    [SerializeField]
    Text worldText;

    [SerializeField]
    Text valueText;

    [SerializeField]
    TryItButton tryItButton;

    public void Initialize(Color currentPackColor, Color prevPackColor, int pointsToUnlock, int currentPoints, int prevPackID, int packID) {
        lockImage.color = currentPackColor;
        msgText.color = currentPackColor;
        worldText.color = prevPackColor;
        // The shown number is one-based: prevPackID 1 gives "World 2".
        worldText.text = "World " + (prevPackID + 1).ToString();
        valueText.color = prevPackColor;
        // Rich text: 10 needed with 4 reached renders as 10(4), with the 4 in red.
        valueText.text = pointsToUnlock + "<color=\"red\">(" + currentPoints + ")</color>";
        // The try button is optional in the prefab.
        if(tryItButton != null) {
            tryItButton.packID = packID;
        }
    }
}
