/*
 * Shows the zero-based level ID as a one-based label, so 0 is shown as "#1".
 */
using UnityEngine.UI;

public class EndlessLevelNumberView : TextView
{
    public int levelID;
    
    public override void SetView()
    {
        text.text = "#" + (levelID + 1);
        text.color = color;
    }
}
