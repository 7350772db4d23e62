using System.Collections.Generic;
using Xunit;

public class GameplayModelTests
{
    [Fact]
    public void PlayerSlidingIntoGoalWins()
    {
        var level = new List<TileData>
        {
            new TileData(TileType.Player, new Point2D(0, 0)),
            new TileData(TileType.Objective, new Point2D(3, 0)),
        };
        var model = new GameplayModel(LevelSerializer.Deserialize(level));
        Tuple<int, int> won = null;
        model.OnGameplayWon += (stars, max) => won = new Tuple<int, int>(stars, max);

        model.HandlePlayerMovementInput(0, Point2D.right);

        Assert.NotNull(won);
        Assert.Equal(0, won.second);
    }
}
