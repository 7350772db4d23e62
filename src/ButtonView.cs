using VELREVEL.Strange;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A base class for buttons.
/// </summary>
public class ButtonView : View
{
	private Button mButton;
	
	public Button button
	{
		get
		{
			// Looks up the Button once and caches it, retrying while none exists.
			if (mButton == null)
			{
				mButton = GetComponent<Button>();
			}
			return mButton;
		}
	}
}
