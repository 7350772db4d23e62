/*
 * Text view that shows a one-based pack number and the name; page 0 reads "1 - " plus packName. It
 * follows the scroll snapper's page changes and forwards them through OnChange.
 */
using UnityEngine.Events;

public class PackTitleView : TextView
{
	public ScrollRectSnap scrollRectSnap;

	public UnityAction<int> OnChange;

	public int packID;

	public string packName;

	protected override void Awake()
	{
		base.Awake();

		// scrollRectSnap must be assigned before Awake.
		scrollRectSnap.OnScreenChange += OnScreenChange;
	}

	void OnScreenChange(int pageNumber)
	{
		packID = pageNumber;
		OnChange?.Invoke(pageNumber);
	}

	public override void SetView()
	{
		text.text =  (packID + 1) + " - " + packName;
		text.color = color;
	}

	protected override void OnDestroy()
	{
		scrollRectSnap.OnScreenChange -= OnScreenChange;
		base.OnDestroy();
	}
}
