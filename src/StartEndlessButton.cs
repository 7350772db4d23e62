/*
 * Empty button view type that MenuContext binds to StartEndlessButtonMediator.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using strange.extensions.mediation.impl;

public class StartEndlessButton : WTFButtonView
{
}
