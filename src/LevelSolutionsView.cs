/*
 * Holds the solution slots, indexed by star count.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

public class LevelSolutionsView : View {

	public LevelSolutionView[] solutions;

    /// <summary>
    /// Shows or hides a slot and sets its state without animation.
    /// </summary>
    public void SetSolution(int numStars, bool available, bool solved = false) {
        solutions[numStars].gameObject.SetActive(available);
        solutions[numStars].solved = solved;
    }
}
