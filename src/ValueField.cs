/*
 * Shows an integer in a Text as prefix plus value, or zeroText when the value is zero and zeroText
 * is set, optionally hiding the object at zero; animated updates tween linearly through GetValue
 * and SetValue.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ValueField : MonoBehaviour
{
	[SerializeField]
	private Text valueField;
	[SerializeField]
	private float animationTime = 1f;
	[SerializeField]
	private bool adjustTimeToSmallDiff = true;
	[SerializeField]
	private string prefix;
	[SerializeField]
	private string zeroText;
	[SerializeField]
	private bool hideWhenZero;

	private int mCurrentValue;

	private void Awake()
	{
		SetValue(0);
	}

	public void SetValue(int value, bool animate)
	{
		if (animate)
		{
			// Shortens small changes: 0 to 20 takes min(1, 20/50) = 0.4 seconds with animationTime
			// 1.
			float time = adjustTimeToSmallDiff ? Mathf.Min(animationTime, Mathf.Abs(GetValue() - value) / 50f) : animationTime;
			DOTween.To(GetValue, SetValue, value, time).SetEase(Ease.Linear);
		}
		else
		{
			SetValue(value);
		}
	}

	public void SetValue(int value)
	{
        // Reactivated on every call so a field hidden at zero reappears.
        gameObject.SetActive(true);
			mCurrentValue = value;

		if(value != 0 || string.IsNullOrEmpty(zeroText))
		    valueField.text = prefix + mCurrentValue;
		else
		    valueField.text = zeroText;

	    if (hideWhenZero && value == 0)
	    {
	        gameObject.SetActive(false);
	    }
	}

	public int GetValue()
	{
		return mCurrentValue;
	}
}
