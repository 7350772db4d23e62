/*
 * Snaps a horizontal ScrollRect to evenly spaced pages. During a drag the content moves freely. On
 * release it picks the nearest page, or the neighbouring page for a quick short flick, and Update
 * eases toward it each frame. Setting currentScreen clamps to the page range and reports only real
 * changes through OnScreenChange.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using strange.extensions.mediation.impl;

public class ScrollRectSnap : View, IEndDragHandler, IBeginDragHandler
{
	public int currentScreen { 
		get { 
			return mCurrentScreen;
		}
		set { 
			int prevScreen = mCurrentScreen;
			immediate = false;

			// A request of 5 with 3 pages becomes 2, so flicks or requests past either edge stay
			// on the edge page.
			mCurrentScreen = MathInt.Clamp (value, 0, NumberOfScreens - 1);

			if (prevScreen != mCurrentScreen && OnScreenChange != null)
			{
				OnScreenChange.Invoke(mCurrentScreen);
			}
		}
	}

	public UnityAction<int> OnScreenChange;

	public int NumberOfScreens = 3;

	[Tooltip("How fast does it tween to next page when Flick gesture is detected")]
	public float ThrowSpeed = 5.0f;

	[Tooltip("Percent scroll needs to be moved to detect Flick gesture")]
	public float FlickPercentThreshold = 0.05f;

	[Tooltip("Maximum time length from drag begin to drag end to clasify as a Flick gesture")]
	public float FlickTimeThreshold = 0.2f;

	bool canAnimate = true;

	private float screenStep;
	private float dragStartPos;
	private float flickStartTimeStamp;
	private float flickPercent;

	private ScrollRect mScrollRect;
	private int mCurrentScreen;
	private bool immediate;

	protected override void Awake()
	{
		// Normalized spacing between pages, which assumes at least two screens. With 3 pages it is
		// 0.5, so the pages sit at 0, 0.5 and 1.
		screenStep = 1.0f / (NumberOfScreens - 1);
		// The flick distance threshold is divided by the page count: 0.05 over 3 pages is about
		// 0.0167.
		flickPercent = FlickPercentThreshold / NumberOfScreens;

		base.Awake();
	}

	public void SnapImmediate(int screenID)
	{
		scrollRect.horizontalNormalizedPosition = screenID * screenStep;
		currentScreen = screenID;

		// Set after the setter, which clears it, so the next Update lerps with factor 1 and lands
		// on the page in one step.
		immediate = true;
	}

	void Update()
	{
		if (canAnimate)
			scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, currentScreen * screenStep, immediate ? 1.0f : Time.deltaTime * ThrowSpeed);
	}

	public void OnBeginDrag(PointerEventData data)
	{
		immediate = false;
		// Stops Update from pulling against the user's drag.
		canAnimate = false;

		dragStartPos = scrollRect.horizontalNormalizedPosition;
		flickStartTimeStamp = Time.time;
	}

	public void OnEndDrag(PointerEventData data)
	{
		immediate = false;
		int prevScreen = mCurrentScreen;
		// Nearest page to the release point: 0.3 divided by a step of 0.5 rounds to page 1.
		int newScreen = Mathf.RoundToInt(scrollRect.horizontalNormalizedPosition / screenStep);

		// A release still on the same page turns anyway if the drag was shorter than
		// FlickTimeThreshold and moved past flickPercent. For example, 0.5 to 0.53 in 0.1 s moves
		// from page 1 to page 2.
		if (prevScreen == newScreen && (Time.time - flickStartTimeStamp < FlickTimeThreshold) && Mathf.Abs(scrollRect.horizontalNormalizedPosition - dragStartPos) > flickPercent)
		{
			newScreen += Mathf.RoundToInt(Mathf.Sign(scrollRect.horizontalNormalizedPosition - dragStartPos));
		}

		currentScreen = newScreen;
		canAnimate = true;
	}

	/// <summary>
	/// Looked up on first use from the same GameObject and cached.
	/// </summary>
	private ScrollRect scrollRect
	{
		get
		{
			if (mScrollRect == null)
				mScrollRect = GetComponent<ScrollRect>();

			return mScrollRect;
		}
	}
}
