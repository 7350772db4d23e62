/*
 * Empty button view type that MenuContext binds to RemoveAdsButtonMediator.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsButton : WTFButtonView
{
}
