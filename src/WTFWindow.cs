/*
 * Windows of this type animate through their own Animator, passed along with 0.25.
 */
using VELREVEL.Windows;
using UnityEngine;

public class WTFWindow : Window {

    protected override IWindowAnimation GetAnimation() {
        return new WindowAnimatorAnimation(GetComponent<Animator>(), 0.25f);
    }
}
