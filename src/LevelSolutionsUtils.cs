/*
 * Sets up a four-slot solutions view from a level's available solutions and the saved solved flags
 * for that level.
 */
using UnityEngine;

public static class LevelSolutionsUtils {

    public static void SetupLevelSolutionsView(LevelSolutionsView levelSolutions, IPlayerSave playerSave, LevelObject level) {
        bool[] solutions = playerSave.GetStoryLevel(level.packID, level.levelID);

        // When solutions one, two and three are all unavailable, the whole view is hidden,
        // whatever slot zero holds.
        if(!level.solutions.one.available && !level.solutions.two.available &&
            !level.solutions.three.available) {
            for(int starIndex = 0; starIndex < 4; starIndex++) {
                levelSolutions.gameObject.SetActive(false);
            }
        } else {
            // Otherwise each slot is shown or hidden by availability and takes its saved flag, so
            // the saved array needs four entries.
            levelSolutions.SetSolution(0, level.solutions.zero.available, solutions[0]);
            levelSolutions.SetSolution(1, level.solutions.one.available, solutions[1]);
            levelSolutions.SetSolution(2, level.solutions.two.available, solutions[2]);
            levelSolutions.SetSolution(3, level.solutions.three.available, solutions[3]);
        }
    }
}
