/*
 * Checks the puzzle rules on GameplayModel and the helpers beneath it, with boards written as
 * short integer arrays. T packs a tile type and cell, plus a direction for Direction and Tunnel
 * tiles. Level turns those arrays into TileData, using Point2D.minusOne when no direction is
 * given. Play wraps a model built from such a level, records the won, lost and move-completed
 * events, and lets tests chain moves by tile ID, where IDs follow list order from 0. Parallel test
 * runs are turned off for the assembly, since tests share static state such as Host and
 * Debug.lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PuzzleRulesTests
{
    /// <summary>A level from (type, x, y) entries; direction and tunnel data follow as (type, x, y, dx, dy).</summary>
    internal static List<TileData> Level(params int[][] tiles)
    {
        return tiles.Select(t => new TileData((TileType)t[0], new Point2D(t[1], t[2]),
            t.Length > 3 ? new Point2D(t[3], t[4]) : Point2D.minusOne)).ToList();
    }

    internal static int[] T(TileType type, int x, int y, int dx = 0, int dy = 0)
    {
        // Only Direction and Tunnel get five entries, so dx and dy passed with any other type are
        // dropped and Level gives that tile minusOne.
        return type == TileType.Direction || type == TileType.Tunnel ? new[] { (int)type, x, y, dx, dy } : new[] { (int)type, x, y };
    }

    class Play
    {
        public readonly GameplayModel model;
        /// <summary>
        /// Holds stars and maximum stars from the last win; it stays null until a win.
        /// </summary>
        public Tuple<int, int> won;
        public bool lost;
        /// <summary>
        /// Holds only the latest move-completed data, replaced on each event; ToList takes a
        /// snapshot at that moment.
        /// </summary>
        public List<TileMovementData> moves;

        public Play(params int[][] tiles)
        {
            model = new GameplayModel(LevelSerializer.Deserialize(Level(tiles)));
            model.OnGameplayWon += (stars, max) => won = new Tuple<int, int>(stars, max);
            model.OnGameplayLost += () => lost = true;
            model.OnMoveCompleted += data => moves = data.ToList();
        }

        public Play Move(int id, Point2D direction)
        {
            model.HandlePlayerMovementInput(id, direction);
            return this;
        }

        /// <summary>
        /// Also used for the sleeping fox, which is a Muted tile read by its ID.
        /// </summary>
        public Point2D PositionOf(int id)
        {
            return model.MapModel.GetPlayerTileByID(id).position;
        }
    }

    [Fact]
    public void PlayerSlidingIntoGoalWinsAndReportsTheMove()
    {
        // The player slides from (0,0) to the goal at (3,0). With no stars on the board, both the
        // event and levelCompletedSignal report 0, and the move targets ID 1, the goal, at (3,0).
        var play = new Play(T(TileType.Player, 0, 0), T(TileType.Objective, 3, 0));
        Tuple<int, int> signalled = null;
        play.model.levelCompletedSignal = new LevelCompletedSignal();
        play.model.levelCompletedSignal.AddListener(stars => signalled = stars);

        play.Move(0, Point2D.right);

        Assert.Equal(0, play.won.first);
        Assert.Equal(0, signalled.second);
        Assert.Equal(1, play.moves[0].targetID);
        Assert.Equal(new Point2D(3, 0), play.moves[0].targetPosition);
    }

    [Fact]
    public void DeserializeNumbersTilesInListOrderAndShiftsThemToZero()
    {
        // The tiles span x 3 to 6 and y 5 to 7, so the size is 4 by 3, and every tile shifts by
        // (-3,-5). The player at (3,7) lands at (0,2) with ID 1, second in the list. The objective
        // at (6,5) becomes (3,0) on the ground layer with ID 0.
        var map = LevelSerializer.Deserialize(Level(T(TileType.Objective, 6, 5), T(TileType.Player, 3, 7)));

        Assert.Equal(new Point2D(4, 3), map.Size);
        Assert.Equal(new Point2D(0, 2), map.GetPlayerTileByID(1).position);
        Assert.Equal(0, map.GetGroundLayerTile(3, 0).ID);
    }

    [Fact]
    public void ImmovableStopsTheMoverBeforeIt()
    {
        // The Immovable at x=3 stops the player at x=2 without a loss.
        var play = new Play(T(TileType.Player, 0, 0), T(TileType.Immovable, 3, 0), T(TileType.Objective, 0, 1));

        Assert.Equal(new Point2D(2, 0), play.Move(0, Point2D.right).PositionOf(0));
        Assert.False(play.lost);
    }

    [Fact]
    public void DestructibleIsRemovedAndStopsTheMover()
    {
        // The player stops at x=2 and the Destructible's cell at (3,0) is emptied.
        var play = new Play(T(TileType.Player, 0, 0), T(TileType.Destructible, 3, 0), T(TileType.Objective, 0, 1));

        Assert.Equal(new Point2D(2, 0), play.Move(0, Point2D.right).PositionOf(0));
        Assert.Null(play.model.MapModel.PeekTile(new Point2D(3, 0)));
    }

    [Fact]
    public void MovableIsPushedAndSlidesWithThePusherUntilStopped()
    {
        // The pushed block and the player slide together until the Immovable at (5,0), leaving the
        // block at (4,0) and the player at (3,0).
        var play = new Play(T(TileType.Player, 0, 0), T(TileType.Movable, 2, 0), T(TileType.Immovable, 5, 0), T(TileType.Objective, 0, 1));

        play.Move(0, Point2D.right);

        Assert.Equal(new Point2D(3, 0), play.PositionOf(0));
        Assert.Equal(TileType.Movable, play.model.MapModel.PeekTile(new Point2D(4, 0)).Type);
    }

    [Fact]
    public void DirectionArrowTurnsTheMover()
    {
        // The arrow at (2,0) turns the player along (0,1) up column 2 to the goal at (2,3).
        var play = new Play(T(TileType.Player, 0, 0), T(TileType.Direction, 2, 0, 0, 1), T(TileType.Objective, 2, 3));

        Assert.NotNull(play.Move(0, Point2D.right).won);
    }

    [Fact]
    public void TunnelPassesAlongItsAxisAndBlocksAcrossIt()
    {
        // A tunnel along the row, with axis (-1,0), lets a right move pass to the goal at (4,0). A
        // row tunnel met from below stops the player at (2,1), just short of it.
        var along = new Play(T(TileType.Player, 0, 0), T(TileType.Tunnel, 2, 0, -1, 0), T(TileType.Objective, 4, 0));
        var across = new Play(T(TileType.Player, 2, 0), T(TileType.Tunnel, 2, 2, 1, 0), T(TileType.Objective, 0, 3), T(TileType.Immovable, 4, 3));

        Assert.NotNull(along.Move(0, Point2D.right).won);
        Assert.Equal(new Point2D(2, 1), across.Move(0, Point2D.up).PositionOf(0));
    }

    [Fact]
    public void TeleportMovesTheMoverToItsPair()
    {
        var play = new Play(T(TileType.Player, 0, 0), T(TileType.Teleport, 2, 0), T(TileType.Teleport, 0, 3),
            T(TileType.Objective, 2, 3));

        // Entering the teleport at (2,0) brings the player out at its pair (0,3), from where it
        // reaches the goal at (2,3). The teleport move targets ID 2, the pair.
        play.Move(0, Point2D.right);

        Assert.NotNull(play.won);
        Assert.Contains(play.moves, m => m.teleport && m.targetID == 2);

        // A block sent onto a star at the pair leaves it for the fox that follows.
        var pushed = new Play(T(TileType.Player, 0, 0), T(TileType.Movable, 1, 0), T(TileType.Teleport, 3, 0),
            T(TileType.Teleport, 0, 3), T(TileType.Star, 0, 3), T(TileType.Immovable, 3, 3), T(TileType.Objective, 1, 5));
        // One star counted after the right and up moves shows that the star under the pair was
        // still there for the player to collect.
        Assert.Equal(1, pushed.Move(0, Point2D.right).Move(0, Point2D.up).won.first);
    }

    [Fact]
    public void SleepingFoxWakesWhenHitAndItsGoalTakesIt()
    {
        var play = new Play(T(TileType.Player, 0, 0), T(TileType.Muted, 3, 0), T(TileType.Objective, 3, 3),
            T(TileType.Objective, 2, 2), T(TileType.Immovable, 2, 3));

        // Before it is hit, input for ID 1 leaves the sleeping tile at (3,0).
        Assert.Equal(new Point2D(3, 0), play.Move(1, Point2D.up).PositionOf(1));
        // The player's slide right ends against it, which wakes it. It then moves up to the goal
        // at (3,3), and the player moves up to the goal at (2,2), below the Immovable at (2,3).
        play.Move(0, Point2D.right).Move(1, Point2D.up).Move(0, Point2D.up);

        Assert.NotNull(play.won);
    }

    [Fact]
    public void StarOnThePathIsCollected()
    {
        // The star at (2,0) lies on the path to the goal, giving 1 star out of 1.
        var play = new Play(T(TileType.Player, 0, 0), T(TileType.Star, 2, 0), T(TileType.Objective, 3, 0));

        play.Move(0, Point2D.right);

        Assert.Equal(1, play.won.first);
        Assert.Equal(1, play.won.second);
    }

    [Fact]
    public void LeavingTheBoardLoses()
    {
        var play = new Play(T(TileType.Player, 0, 0), T(TileType.Objective, 3, 0));

        // Moving down from row 0 leaves the board, and the last move's target ID is -1.
        play.Move(0, Point2D.down);

        Assert.True(play.lost);
        Assert.Equal(-1, play.moves.Last().targetID);
    }

    [Fact]
    public void ActionQueueThrowsPastItsStepLimit()
    {
        // Arrows at (1,0) pointing right and at (3,0) pointing left bounce the player between
        // them, so the action queue passes its step limit and throws.
        var play = new Play(T(TileType.Player, 0, 0), T(TileType.Direction, 1, 0, 1, 0), T(TileType.Direction, 3, 0, -1, 0),
            T(TileType.Objective, 0, 1));

        var error = Assert.Throws<Exception>(() => play.Move(0, Point2D.right));
        Assert.Contains("Maximum number of steps", error.Message);
    }

    [Fact]
    public void TileLayersThrowOnAnOccupiedSlot()
    {
        // Once ObstacleLayer is set, setting it again throws; one Push succeeds and a second Push
        // throws.
        var layers = new TileLayers<string>();
        layers.ObstacleLayer = "a";
        layers.Push("b");

        Assert.Throws<Exception>(() => layers.ObstacleLayer = "c");
        Assert.Throws<Exception>(() => layers.Push("c"));
    }
}
