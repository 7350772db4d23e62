/*
 * Empty view type that MenuContext pairs with EndlessLockMediator.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

public class EndlessLockView : View
{
}
