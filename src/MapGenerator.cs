/*
 * Builds a random puzzle level by simulating players in reverse. Each player starts on an
 * objective and slides in straight lines, stopping beside an existing obstacle, another player or
 * a newly created obstacle. The recorded moves are later reversed and flipped into hints. Generate
 * runs the pipeline: roll parameters, allocate grids, place objectives and players, then repeat
 * MakeStep rounds until nobody moves. Each round passes through MakeOnePlayerStep,
 * LocateObstacleAndMovePlayer, CalculateEmptyPath, SearchForBestObstacle or CreateObstacle, and
 * MovePlayer. These methods share the tiles grid, two occupation masks and per-player lists
 * indexed by player index. Finally unused obstacles are pruned, enabled validators run, and
 * PrepareTileData flattens the grid into TileData and hints.
 */
using System.Collections.Generic;
using UnityEngine;

// Top level container for the map generator.
public class MapGenerator
{
    /// <summary>
    /// Must be assigned through GeneralParameters before Generate, because the first parameter roll
    /// reads it. It also supplies every probability drop, cap and validator threshold used later.
    /// </summary>
    private MapGeneratorParameters generalParameters = null;

    /// <summary>
    /// Also set on objective cells and teleport ends. CreateObstacle, ground tile placement and
    /// GetRandomEmptyLocations skip every set cell. The whole mask is reallocated for each Generate
    /// call; inside a run, only the teleport rollback in CheckAndPlaceGroundLayerTile clears a
    /// cell.
    /// </summary>
    private bool[][] occupationMask;                       // After a valid move, all touched tiles are set to true
    /// <summary>
    /// Holds the full chains of all candidate stops for the current attempt, so CreateObstacle
    /// cannot place an obstacle on the route being considered. MovePlayer clears it after each
    /// successful move.
    /// </summary>
    private bool[][] temporaryOccupationMask;              // To ensure path validity
    /// <summary>
    /// Indexed [x][y]. Each cell has a ground layer (teleports, direction tiles, tunnels) and an
    /// obstacle layer (objectives, players, obstacles, movables). A non-null Peek is treated
    /// throughout as "cell not empty".
    /// </summary>
    private TileLayers<GeneratorTile>[][] tiles;           // State of the map at the moment    

    /// <summary>
    /// Rolls among Immovable, Destructible and Tunnel, with caps, priorities and probability drops
    /// taken from the parameters. It is rebuilt for every Generate call.
    /// </summary>
    private ModularRandomizer<TileType> obstacleLayerRandomizer;      // TileType randomizers  
    /// <summary>
    /// Rolls among Teleport, Direction and Tunnel for tiles placed on a route.
    /// </summary>
    private ModularRandomizer<TileType> groundLayerRandomizer;        // TileType randomizers

    /// <summary>
    /// Player tiles created with id equal to their list index, so a player's index and id are
    /// interchangeable. MovePlayer moves these same objects between cells, and a hit player's type
    /// can switch to Muted.
    /// </summary>
    private List<GeneratorTile> playerTiles = new List<GeneratorTile>();
    /// <summary>
    /// Counts how often another player served as the stopper, either directly or as the blocker
    /// behind a movable. Compared against minPlayerTouches.
    /// </summary>
    private int playerTouches;
    /// <summary>
    /// Filled with the objective cells chosen in PlaceBasicTiles.
    /// </summary>
    private Point2D[] objectives;
    /// <summary>
    /// Successful moves per player. MakeOnePlayerStep halts a player once it reaches maxStepNumber,
    /// and the minimum-step validator reads these counts.
    /// </summary>
    private List<int> stepNumber = new List<int>();
    /// <summary>
    /// Retry budget per player. MakeStep refills it to maxPlayerSkips. Empty routes, failed
    /// creations and declined existing obstacles each spend one. Touching another player zeroes it.
    /// A round loop ends when every active player's budget is spent.
    /// </summary>
    private List<int> playerSkips = new List<int>();                    // So that characters with no obstacles close move further
    /// <summary>
    /// False while the player is serving as another player's stopper or after it has been muted.
    /// MakeOnePlayerStep skips inactive players and MakeStep ignores their budgets.
    /// </summary>
    private List<bool> activePlayerTiles = new List<bool>();

    /// <summary>
    /// Holds the obstacles from the player's latest CreateObstacle batch: either a movable plus its
    /// blocker, or a single obstacle. Cleared when the player reuses an existing obstacle instead.
    /// </summary>
    private List<GeneratorTile>[] lastPlayerObstacles;                  // Tiles to be removed if not used
    /// <summary>
    /// Every ground tile placed, with both ends of each teleport listed separately.
    /// </summary>
    private List<GeneratorTile> groundObstacles = new List<GeneratorTile>();
    /// <summary>
    /// Ground tiles crossed by the latest CalculateEmptyPath, including both ends of each teleport.
    /// MovePlayer credits them only when the chosen stop lies past them.
    /// </summary>
    private List<GeneratorTile> lastGroundObstacle = new List<GeneratorTile>();
    /// <summary>
    /// Set by VerifyAndAdjustEmptyPath when the candidate stops come from beyond a ground tile.
    /// </summary>
    private bool groundObstacleUsed;  
    /// <summary>
    /// Raised by the objective event handlers while CheckStartingPositions replays single opening
    /// moves.
    /// </summary>
    private bool firstMoveComplete = false;                             // Used in verification
    
    /// <summary>
    /// Candidate stop nodes on the straight run before any ground tile. Each node links back
    /// through previous to the player's starting cell.
    /// </summary>
    private List<PositionDirection> emptyPath = new List<PositionDirection>();
    /// <summary>
    /// Candidate stop nodes reached through tunnels, teleports or direction tiles. When non-empty
    /// they replace emptyPath.
    /// </summary>
    private List<PositionDirection> emptyPathAfterGround = new List<PositionDirection>();

    /// <summary>
    /// The flattened result. PrepareTileData builds it only while the list is empty, so the list
    /// doubles as a built-once flag.
    /// </summary>
    private List<TileData> outputTileData = new List<TileData>();
    /// <summary>
    /// Moves in generation order until PrepareHints swaps in the reversed, flipped list.
    /// </summary>
    private List<HintMoveData> hintData = new List<HintMoveData>();
    /// <summary>
    /// Maps a generator player id to the index of that player's entry in outputTileData.
    /// </summary>
    private Dictionary<int, int> generatorToHint = new Dictionary<int, int>();

    #region Generation parameters
    /// <summary>
    /// Rolled for each Generate call within the min/max sizes, with both bounds inclusive.
    /// </summary>
    private Point2D mapSize;                // Size of the level        

    /// <summary>
    /// -1 means no player was hit. SearchForBestObstacle sets it, and MovePlayer consumes and
    /// resets it.
    /// </summary>
    private int playerHitThisRoundID;       // If last move was initiated by object, add the player to this tile
    private int objectiveNumber;
    private int playerNumber;
    /// <summary>
    /// Budgets and probabilities copied from the parameters on each Generate call. Each is lowered
    /// by its drop whenever a muted player, movable or ground tile is produced, so later ones grow
    /// less likely.
    /// </summary>
    private int mutedNumber;                                        
    private float mutedProbability;
    private int movableNumber;
    private float movableProbability;
    private float groundLayerProbability;
    #endregion

    public MapGenerator()
    {
    }

    #region Getters and Setters

    public MapGeneratorParameters GeneralParameters
    {
        get { return generalParameters; }
        set { generalParameters = value; }
    }
    #endregion

    /// <summary>
    /// Seeds UnityEngine.Random's shared state, so every later Random call in the generator draws
    /// from a sequence fixed by the seed.
    /// </summary>
    private void Initialize(int seed)
    {
        obstacleLayerRandomizer = new ModularRandomizer<TileType>();
        groundLayerRandomizer = new ModularRandomizer<TileType>();
        Random.InitState(seed);
    }

    /// <summary>
    /// Tries to generate a theoretically possible map
    /// </summary>
    /// <returns>Tile data list with all necessary tiles, null if failed</returns>
    public Tuple<List<TileData>, List<HintMoveData>> Generate(int seed)
    {
        // The order matters. Counts and sizes must be rolled before the arrays are allocated, and
        // the arrays must exist before anything is placed.
        Initialize(seed);
        RandomBasicParameters();
        InitializeStructuresAndVariables();
        // Gives every player a starting cell, which MakeFirstStep needs. After the opening move,
        // MakeStep rounds repeat until a whole round moves nobody.
        PlaceBasicTiles();
        MakeFirstStep();

        while(MakeStep());

        // Pruning happens before validation, so the validators judge the map that will actually be
        // emitted.
        RemoveNotUsedTiles();

        if(!CheckQuality())
        {
            // Null signals that an enabled validator rejected this map.
            return null;
        }

        // Does nothing if CheckStartingPositions already built the data, so the map is not shifted
        // or turned twice.
        PrepareTileData();

        // The first list is the same instance that InitializeStructuresAndVariables clears at the
        // start of the next Generate call on this object.
        return new Tuple<List<TileData>, List<HintMoveData>>(this.outputTileData, this.hintData);
    }

    /// <summary>
    /// Based on parameters set as well as tile characteristics algorithm determines whether the map is valid according to rules.
    /// Can be be very restrictive and may lead to infinite loop if defined improperly. 
    /// Closing the application is then the users responsibility.
    /// </summary>
    /// <returns></returns>
    private bool CheckQuality()
    {
        // Each validator runs only when its flag is enabled. The first failing one ends the check
        // with false.
        if(generalParameters.minStepValidator)
        {
            CheckMinimumStepNumber();
            if(!CheckMinimumStepNumber())
            {
                return false;
            }
        }

        if(generalParameters.minPlayerTouchesValidator)
        {
            CheckMinPlayerTouches();
            if(!CheckMinPlayerTouches())
            {
                return false;
            }
        }

        // This check builds the output data itself; the later PrepareTileData call in Generate
        // then returns early.
        if(generalParameters.startingPositionValidator)
        {
            CheckStartingPositions();
            if(!CheckStartingPositions())
            { 
                return false;
            }            
        }

        return true;
    }

    /// <summary>
    /// Removes Tiles that were not yet at least once used before
    /// </summary>
    private void RemoveNotUsedTiles()
    {
        GeneratorTile tile;
        // Only the latest creation batch of each player is examined, because the list is replaced
        // on each creation and cleared on reuse.
        for(int i = 0; i < playerNumber; ++i)
        {
            for(int j = 0; j < lastPlayerObstacles[i].Count; ++j)
            {
                tile = lastPlayerObstacles[i][j];         
                // A timesUsed below 1 means the tile never stopped anyone. Each such tile is
                // removed independently with removeUnusedProbability, so a value of 1 removes
                // every one of them.
                if(tile.timesUsed < 1 && Random.value <= generalParameters.removeUnusedProbability)
                {
                    tiles[tile.position.x][tile.position.y].Pop();
                }
            }
        }

        // Ground tiles follow the same rule, with their own use counts credited in MovePlayer and
        // SearchForBestObstacle.
        for(int i = 0; i < groundObstacles.Count; ++i)
        {            
            if(groundObstacles[i].timesUsed < 1 && Random.value <= generalParameters.removeUnusedProbability)
            {
                tile = groundObstacles[i];
                // A teleport's parameters hold its partner's cell, so removing one end also clears
                // the other end's ground layer.
                if(tile.type == TileType.Teleport)
                {
                    tiles[tile.parameters.x][tile.parameters.y].GroundLayer = null;
                }

                tiles[groundObstacles[i].position.x][groundObstacles[i].position.y].GroundLayer = null;
            }            
        }
    }

    /// <summary>
    /// Checks if it is possible to leave starting positions in every direction
    /// Very rough, can be efficient.
    /// </summary>
    /// <returns>True if quality ok</returns>
    private bool CheckStartingPositions()
    {
        GameplayModel model;
        MapModel map;
        ObjectiveBehaviour objectiveBehaviour;
        TileModel tileModel;
        List<TileModel> players = new List<TileModel>();
        // Builds and turns the output first, so the game's own serializer and gameplay model can
        // replay real moves on it.
        PrepareTileData();
        firstMoveComplete = false;

        // Tries every player in each of the four directions, with a freshly deserialized map each
        // time so no move carries over.
        for(int i = 0; i < playerNumber; ++i)
        {
            for(int j = 0; j < 4; ++j)
            {
                // Creates new gameplay model every loop as a result of specified actions
                map = LevelSerializer.Deserialize(outputTileData);
                for(int indexX = 0; indexX < map.size.x; ++indexX)
                {
                    for(int indexY = 0; indexY < map.size.y; ++indexY)
                    {
                        tileModel = map.PeekTile(new Point2D(indexX, indexY));
                        if (tileModel != null)
                        {
                            objectiveBehaviour = tileModel.tileBehaviour as ObjectiveBehaviour;
                            if (objectiveBehaviour != null)
                            {         // Some objectives must be active so that the level is complete
                                // Any objective event fired during the single replayed move marks
                                // the level as solvable from its start, which this validator
                                // rejects.
                                objectiveBehaviour.TileBehaviourEvent += delegate (TileModel invoker, TileModel target)
                                {
                                    firstMoveComplete = true;
                                };
                            }
                            else if (tileModel.Type == TileType.Player || tileModel.Type == TileType.Muted)
                            {
                                // Collected in this loop's scan order (x outer, y inner), so
                                // players[i] is the i-th player found there, not necessarily
                                // generator player i.
                                players.Add(tileModel);
                            }
                        }
                    }
                }

                model = new GameplayModel(map, true);
                for(int k = 0; k < players.Count; ++k)
                {                    
                    // Muted player behaviours execute before the test move, matching the state the
                    // model starts in.
                    if(players[k].Type == TileType.Muted)
                    {
                        (players[k].tileBehaviour as MutedPlayerTileBehaviour).Execute();
                    }                    
                }

                model.HandlePlayerMovementInput(players[i].ID, Point2D.FromDirection((Direction)j));

                // A fresh map is built each iteration and this returns as soon as the flag rises,
                // so the flag is false at the start of every test.
                if (firstMoveComplete)
                {
                    return false;
                }

                // Emptied so the next iteration's scan rebuilds the list from the new map.
                players.Clear();
            }     
        }

        return true;
    }

    /// <summary>
    /// Make shure that all players' step number is above specified threshold
    /// </summary>
    /// <returns>True if every tile is ok</returns>
    private bool CheckMinimumStepNumber()
    {
        for(int i = 0; i < playerNumber; ++i)
        {
            if(stepNumber[i] < generalParameters.minStepNumber)
            {
                // Muted players stop moving once hit, so they are exempt from the step minimum.
                if(playerTiles[i].type != TileType.Muted)           // Step condition does not apply for muted players
                {
                    return false;
                }                
            }
        }
        return true;
    }

    /// <summary>
    /// Make sure the number of player touches exceeds given threshold
    /// </summary>
    /// <returns>True if every tile is ok</returns>
    private bool CheckMinPlayerTouches()
    {
        if(playerTouches < generalParameters.minPlayerTouches)
        {
            return false;
        }
        return true;        
    }

    /// <summary>
    /// Places nesessary tiles that cannot be detected by the algorithm. Player, objective tiles...
    /// </summary>
    private void PlaceBasicTiles()
    {
        // Objectives keep objectiveXOffset/YOffset cells away from each edge. For example, a
        // 7-wide map with x offset 1 allows x from 1 to 5.
        Point2D[] objectiveLocations = GetRandomEmptyLocations(objectiveNumber, new Point2D(generalParameters.objectiveXOffset, generalParameters.objectiveYOffset), false, Point2D.zero);
        
        for (int i = 0; i < objectiveNumber; ++i)
        {
            // Marked so no later obstacle, ground tile or teleport exit lands on an objective.
            occupationMask[objectiveLocations[i].x][objectiveLocations[i].y] = true;
            tiles[objectiveLocations[i].x][objectiveLocations[i].y].ObstacleLayer = new GeneratorTile(TileType.Objective, new Point2D(objectiveLocations[i].x, objectiveLocations[i].y), -1);
            objectives[i] = new Point2D(objectiveLocations[i].x, objectiveLocations[i].y);
        }

        // Players start on objective cells, and several may share one. The player tile is not
        // written into the grid here. Its first MovePlayer finds the objective underneath, leaves
        // it, and writes the player at the target.
        for (int i = 0; i < playerNumber; ++i)
        {
            int objectiveIndex = Random.Range(0, objectiveNumber);
            playerTiles[i].position = objectiveLocations[objectiveIndex];
        }
    }

    /// <summary>
    /// Transfers all possible parameters into approapriate variables and structures
    /// </summary>
    private void RandomBasicParameters()
    {
        // The integer Random.Range excludes its maximum, hence the +1. For example, minXSize 5 and
        // maxXSize 8 give widths 5 to 8.
        mapSize = new Point2D(
            Random.Range(generalParameters.minXSize, generalParameters.maxXSize + 1),
            Random.Range(generalParameters.minYSize, generalParameters.maxYSize + 1)
            );

        playerNumber = Random.Range(generalParameters.minPlayer, generalParameters.maxPlayer + 1);
        objectiveNumber = Random.Range(generalParameters.minObjective, generalParameters.maxObjective + 1);
    }

    /// <summary>
    /// Instantiates and initializes all necessary structures and variables
    /// </summary>
    private void InitializeStructuresAndVariables()
    {
        // Everything is reset because the same generator instance can be reused for several
        // Generate calls.
        playerTiles.Clear();
        playerTouches = 0;
        playerHitThisRoundID = -1;
        objectives = new Point2D[objectiveNumber];
        activePlayerTiles.Clear();
        stepNumber.Clear();
        playerSkips.Clear();
        outputTileData.Clear();
        lastPlayerObstacles = new List<GeneratorTile>[playerNumber];
        groundObstacles.Clear();
        lastGroundObstacle.Clear();
        hintData.Clear();
        generatorToHint.Clear();
        groundObstacleUsed = false;

        // Player data and characteristics
        for(int i = 0; i < playerNumber; ++i)
        {
            // Position stays minusOne until PlaceBasicTiles assigns an objective cell.
            playerTiles.Add(new GeneratorTile(TileType.Player, Point2D.minusOne, i));
            activePlayerTiles.Add(true);
            stepNumber.Add(0);
            playerSkips.Add(0);
            lastPlayerObstacles[i] = new List<GeneratorTile>();
        }        
        // Jagged arrays indexed [x][y], sized to the rolled map.
        occupationMask = new bool[mapSize.x][];
        temporaryOccupationMask = new bool[mapSize.x][];
        tiles = new TileLayers<GeneratorTile>[mapSize.x][];

        for (int i = 0; i < mapSize.x; ++i)
        {
            occupationMask[i] = new bool[mapSize.y];
            temporaryOccupationMask[i] = new bool[mapSize.y];
            tiles[i] = new TileLayers<GeneratorTile>[mapSize.y];
            for (int j = 0; j < mapSize.y; ++j)
            {
                tiles[i][j] = new TileLayers<GeneratorTile>();
            }
        }

        obstacleLayerRandomizer = new ModularRandomizer<TileType>();
        groundLayerRandomizer = new ModularRandomizer<TileType>();

        this.mutedNumber = generalParameters.maxMuted;
        this.mutedProbability = generalParameters.mutedProbability;
        this.movableNumber = generalParameters.maxMovable;
        this.movableProbability = generalParameters.movableProbability;
        this.groundLayerProbability = generalParameters.groundLayerProbability;
        
        // Normal layer tile types
        obstacleLayerRandomizer.Add(TileType.Immovable, generalParameters.maxImmovable, generalParameters.immovablePriority, 
            generalParameters.immovableProbabilityDrop);
        obstacleLayerRandomizer.Add(TileType.Destructible, generalParameters.maxDestructible, generalParameters.destructiblePriority,
            generalParameters.destructibleProbabilityDrop);
        obstacleLayerRandomizer.Add(TileType.Tunnel, generalParameters.maxTunnelObstacle, 
            generalParameters.tunnelObstaclePriority, generalParameters.tunnelObstacleProbabilityDrop);
        // Called once all types are added; both randomizers are only drawn from after this.
        obstacleLayerRandomizer.Initialize();

        // Ground layer tile types
        groundLayerRandomizer.Add(TileType.Teleport, generalParameters.maxTeleport, generalParameters.teleportPriority, 
            generalParameters.teleportProbabilityDrop);
        groundLayerRandomizer.Add(TileType.Direction, generalParameters.maxDirection, generalParameters.directionPriority,
            generalParameters.directionProbabilityDrop);
        groundLayerRandomizer.Add(TileType.Tunnel, generalParameters.maxTunnelGround, generalParameters.tunnelGroundPriority, 
            generalParameters.tunnelGroundProbabilityDrop);
        groundLayerRandomizer.Initialize();
    }

    /// <summary>
    /// Returns random available tile positions on the map given a specified offset along each of the 4 sides.
    /// </summary>
    /// <param name="count">Number of positions to return</param>
    /// <param name="offset">Offset along each axis</param>
    /// <returns></returns>
    public Point2D[] GetRandomEmptyLocations(int count, Point2D offset, bool notInLine, Point2D reference)
    {
        // Capacity is the size of the inner rectangle left after trimming offset cells from each
        // side.
        List<int> freeSpots = new List<int>((mapSize.x - 2 * offset.x) * (mapSize.y - 2 * offset.y));        
        Point2D[] retValue = new Point2D[count];        

        for (int i = offset.x; i < mapSize.x - offset.x; ++i)
        {
            for (int j = offset.y; j < mapSize.y - offset.y; ++j)
            {
                if (occupationMask[i][j] == false)
                {
                    // With notInLine set, cells sharing a row or column with reference are
                    // excluded. Teleport exits use this to avoid the entrance's lines.
                    if(notInLine && (i == reference.x || j == reference.y))
                    {
                        continue;
                    }
                    freeSpots.Add(j * mapSize.x + i);
                }
            }
        }

        // Null when no free cell exists, regardless of count.
        if(freeSpots.Count == 0)
        {
            return null;
        }
        
        for (int i = 0; i < count; ++i)
        {
            // Picked cells are removed from the list, so the returned positions are distinct.
            int pick = Random.Range(0, freeSpots.Count);
            retValue[i] = new Point2D(freeSpots[pick] % mapSize.x, freeSpots[pick] / mapSize.x);
            freeSpots.RemoveAt(pick);
        }
        return retValue;
    }

    /// <summary>
    /// Random direction generator. Tries to maximize the number of empty paths.
    /// </summary>
    /// <param name="playerIndex"></param>
    private void RandomPlayerDirection(int playerIndex)
    {
        List<Point2D> directions = new List<Point2D>(4);

        // A direction qualifies when at least two empty cells lie ahead. The choice is uniform
        // among qualifying directions.
        for(int i = 0; i < 4; ++i)
        {
            if(CountEmptyPath(playerTiles[playerIndex].position, Point2D.FromDirection((Direction)i)) >= 2)
            {
                directions.Add(Point2D.FromDirection((Direction)i));
            }
        }

        if (directions.Count != 0)
        {
            playerTiles[playerIndex].direction = directions[Random.Range(0, directions.Count)];
        }
        else
        {
            // With no qualifying direction, any of the four is chosen, even one that is blocked
            // immediately.
            playerTiles[playerIndex].direction = Point2D.FromDirection((Direction)(Random.Range(0, 4)));
        }
    }

    /// <summary>
    /// Returns number of empty tiles in the straight path until first impediment from initial position
    /// Position and Direction must be valid.
    /// </summary>
    /// <param name="position">Position to start from</param>
    /// <param name="direction">Direction of the path</param>
    /// <returns></returns>
    private int CountEmptyPath(Point2D position, Point2D direction)
    {
        // Any non-null cell ends the count, ground tiles included. For example, from (0,0) heading
        // (1,0) on a 5-wide map with (3,0) occupied, cells (1,0) and (2,0) count, giving 2.
        int pathCount = 0;
        int x = position.x;
        int y = position.y;

        while((x + direction.x >= 0) && (x + direction.x < mapSize.x) &&
            (y + direction.y >= 0) && (y + direction.y < mapSize.y))
        {
            if(tiles[x + direction.x][y + direction.y].Peek() == null)
            {
                ++pathCount;
                x += direction.x;
                y += direction.y;
            }
            else
            {
                break;
            }
        }

        return pathCount;
    }

    /// <summary>
    /// Calculates the path along the direction and adds it to an appropriate list.
    /// Takes ground tiles in accoutn.
    /// </summary>
    /// <param name="position"></param>
    /// <param name="direction"></param>
    private void CalculateEmptyPath(Point2D position, Point2D direction, PositionDirection anch = null)
    {
        // Walks from position in direction, adding candidate stop nodes until the map edge or a
        // blocking tile. Passable ground tiles recurse from the far side. Nodes are chained
        // through previous, so any candidate's chain traces the whole route back to the start.
        int x = position.x;
        int y = position.y;
        int count = 0;
        PositionDirection node = null;

        if (anch == null)
        {
            // Only the top-level call resets the outputs. Recursive calls pass the last node as
            // anch and append to emptyPathAfterGround.
            emptyPath.Clear();
            emptyPathAfterGround.Clear();                      
            lastGroundObstacle.Clear();
            node = new PositionDirection(position, direction);
        }
        else
        {
            node = anch;
        }

        while ((x + direction.x >= 0) && (x + direction.x < mapSize.x) &&
           (y + direction.y >= 0) && (y + direction.y < mapSize.y))
        {    
            bool stop = false;       
            GeneratorTile tile = tiles[x + direction.x][y + direction.y].Peek();

            if (tile == null)
            {
                x += direction.x;
                y += direction.y;

                // Each node points to the one before it, so marking a chain later covers every
                // cell the player crossed.
                node = new PositionDirection(new Point2D(x, y), direction, node);
                if (anch == null)
                {
                    emptyPath.Add(node);
                }
                else if (count++ > 0)
                {
                    // In a recursive call, count is still 0 for the first empty cell after the
                    // ground tile, so that cell is skipped. Leaving a tunnel over empty cells A,
                    // B, C adds only B and C.
                    emptyPathAfterGround.Add(node);
                }
            }
            else
            {
                switch (tile.type)
                {
                    case TileType.Tunnel:
                        // A tunnel is passable when its parameters run along the travel direction
                        // either way; otherwise it stops the walk like a wall.
                        if (tile.parameters == direction || tile.parameters == direction.Opposite())
                        {
                            lastGroundObstacle.Add(tile);
                            // The tunnel cell itself joins the chain but is never a candidate
                            // stop.
                            node = new PositionDirection(new Point2D(x + direction.x, y + direction.y), direction, node);
                            CalculateEmptyPath(new Point2D(x + direction.x, y + direction.y), direction, node);
                            stop = true;
                        }
                        else
                        {
                            stop = true;
                            break;
                        }
                            
                        break;
                    case TileType.Teleport:
                        node = new PositionDirection(new Point2D(x + direction.x, y + direction.y), direction, node);                        
                        lastGroundObstacle.Add(tile);
                        // Both teleport ends are recorded, and the walk resumes from the exit cell
                        // stored in the entrance's parameters, keeping the travel direction.
                        lastGroundObstacle.Add(tiles[tile.parameters.x][tile.parameters.y].GroundLayer);
                        CalculateEmptyPath(tile.parameters, direction, node);
                        stop = true;
                        break;
                    case TileType.Direction:
                        // Entered only when the tile's parameters point against the travel
                        // direction, as CheckAndPlaceGroundLayerTile sets them. The walk then
                        // branches in every direction except the one equal to parameters.
                        if (tile.parameters == direction.Opposite())
                        {
                            lastGroundObstacle.Add(tile);
                            node = new PositionDirection(new Point2D(x + direction.x, y + direction.y), direction, node);
                            for (int i = 0; i < 4; ++i)
                            {
                                if (i == (int)tile.parameters.ToDirection())
                                {
                                    continue;
                                }
                                CalculateEmptyPath(new Point2D(x + direction.x, y + direction.y),
                                    Point2D.FromDirection((Direction)i), node);
                            }
                        }
                        // Every case stops this loop; passable ground tiles have already continued
                        // the walk in the recursive calls above.
                        stop = true;
                        break;
                    default:
                        stop = true;
                        break;
                }
            }

            if(stop)
            {
                break;
            }

        }
    }

    /// <summary>
    /// Verifies emptyPath and emptyPathAfterGround, determines if they are valid and adjusts.
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <returns></returns>
    private bool VerifyAndAdjustEmptyPath(int playerIndex)
    {        
        // Reset first, so a stale true from an earlier route never credits ground tiles in
        // MovePlayer.
        groundObstacleUsed = false;
        if (emptyPath.Count == 0 && emptyPathAfterGround.Count == 0)
        {
            // An empty route costs one skip from the player's budget.
            playerSkips[playerIndex]--;
            return false;
        }

        if (emptyPathAfterGround.Count >= 1)
        {
            // Routes past a ground tile take precedence. The straight run is discarded whenever
            // any node exists beyond such a tile.
            emptyPath = new List<PositionDirection>(emptyPathAfterGround);
            groundObstacleUsed = true;
        }

        if (emptyPath.Count > 1)
        {
            // The farthest node is dropped when there are at least two. For example, nodes n1, n2,
            // n3 leave n1 and n2 as candidates; a single node is kept.
            emptyPath.RemoveAt(emptyPath.Count - 1);
        }

        return true;
    }

    private void MakeFirstStep()
    {
        // Skips are still 0 here from initialization, so a player accepts existing obstacles on
        // this opening move instead of declining them.
        for (int i = 0; i < playerTiles.Count; ++i)
        {
            RandomPlayerDirection(i);                // Choose random direction of movement for every player

            MakeOnePlayerStep(i);                    // Player moves in the initial random direction until it is stopped to provide at least some steps
        }
    }

    /// <summary>
    /// Makes one universal step. Checks every player available, returns false if all players are out of valid moves.
    /// </summary>
    /// <returns></returns>
    private bool MakeStep()
    {
        bool anyMoved = false;          // Detects if any player made move
        bool allOutOfMoves = false;         // Detects if all players are out of valid moves

        // The budget is refilled at the start of every MakeStep call.
        for (int i = 0; i < playerSkips.Count; ++i)             // Determines after how many unsuccessful step attempts to stop the algorithm
        {
            playerSkips[i] = generalParameters.maxPlayerSkips;
        }

        // Rounds repeat until every active player has spent its budget. Players that keep moving
        // without spending skips keep the loop going until maxStepNumber zeroes their budget.
        while(!allOutOfMoves)
        {
            for (int i = 0; i < playerTiles.Count; ++i)
            {
                if (MakeOnePlayerStep(i))
                {
                    anyMoved = true;
                }
            }

            allOutOfMoves = true;

            for (int i = 0; i < playerNumber; ++i)
            {
                if (playerSkips[i] > 0 && activePlayerTiles[i] == true)
                {
                    allOutOfMoves = false;
                }
            }
        }

        // Generate stops calling MakeStep once a whole call moves nobody.
        return anyMoved;
    }

    /// <summary>
    /// Makes only one step for determined by index player, returns false if no move could be done
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <returns></returns>
    private bool MakeOnePlayerStep(int playerIndex)
    {
        bool moved = false;
        // A stopper or muted player cannot move until reactivated in MovePlayer.
        if(activePlayerTiles[playerIndex] ==  false)
        {
            return false;
        }
        if (stepNumber[playerIndex] >= generalParameters.maxStepNumber)
        {
            // Zeroing the budget lets MakeStep's loop end for a player that has hit its step cap.
            playerSkips[playerIndex] = 0;
            return false;
        }

        // Inclusive range. With minPlayerMoves 1 and maxPlayerMoves 3, a player tries 1 to 3
        // consecutive moves and stops at the first failure.
        int multiRun = Random.Range(generalParameters.minPlayerMoves, generalParameters.maxPlayerMoves + 1);
        for (int i = 0; i < multiRun; ++i)
        {
            if (LocateObstacleAndMovePlayer(playerIndex) == true)
            {
                ++stepNumber[playerIndex];
                moved = true;
            }
            else
            { 
                break;              // Move only if all u can yo!
            }
        }

        return moved;
    }

    /// <summary>
    /// Locates obstacle in the path for the player given by its index. Calculates empty path 
    /// and moves player according to the result.
    /// </summary>
    /// <param name="playerIndex"></param>
    private bool LocateObstacleAndMovePlayer(int playerIndex)
    {
        int skipsBefore;
        // Uses the direction left by the previous MovePlayer or by RandomPlayerDirection.
        CalculateEmptyPath(playerTiles[playerIndex].position, playerTiles[playerIndex].direction);

        if (!VerifyAndAdjustEmptyPath(playerIndex))
        {
            return false;
        }

        // At most one ground tile per move. A placed tile changes the route, so the path is
        // recalculated and verified again.
        if (CheckAndPlaceGroundLayerTile(emptyPath))     // One layer tiles ground tiles - one per step!
        {
            CalculateEmptyPath(playerTiles[playerIndex].position, playerTiles[playerIndex].direction);
        }

        if (!VerifyAndAdjustEmptyPath(playerIndex))
        {
            return false;
        }
                
        // Each candidate stop becomes a triple: left neighbour, the node, right neighbour.
        List<PositionDirection[]> indexers = AddSurroundingTiles(emptyPath);
        // If SearchForBestObstacle spends a skip to decline an obstacle, the budget changes and
        // the attempt ends without creating anything.
        skipsBefore = playerSkips[playerIndex];
        Point2D found = SearchForBestObstacle(indexers, playerIndex, false);         // Searches for an already placed obstacle first

        if (found != Point2D.minusOne)
        {
            // A reused obstacle means the previous creation batch is no longer considered for
            // pruning.
            lastPlayerObstacles[playerIndex].Clear();
            // The player moves to the path node of the chosen triple. The side cell is the
            // obstacle it stops beside.
            MovePlayer(playerIndex, indexers[found.x][1], indexers[found.x][found.y]);
            return true;
        }
        if (playerSkips[playerIndex] != skipsBefore)
        {
            return false;
        }

        // Reserves the cells of every candidate route so the new obstacle cannot block the
        // player's own path.
        MarkOccupationMask(temporaryOccupationMask, emptyPath);
        found = CreateObstacle(indexers, playerIndex);

        if (found != Point2D.minusOne)
        {
            MovePlayer(playerIndex, indexers[found.x][1], indexers[found.x][found.y]);
            return true;
        }
        else
        {
            // No creation slot costs one skip.
            playerSkips[playerIndex]--;
            return false;
        }

    }
    
    private Point2D CreateObstacle(List<PositionDirection[]> tileTriples, int playerIndex)
    {
        bool movableDecision = false;
        Point2D found = Point2D.minusOne;
        PositionDirection directionMask = null;
        List<Point2D> allowedMovables = new List<Point2D>();
        List<Point2D> allowedLayerTiles = new List<Point2D>();
        // The type is rolled before any slot is examined, so a failed creation still consumes a
        // roll from the randomizer.
        TileType type = obstacleLayerRandomizer.GetRandom();
        if (type == TileType.Destructible || type == TileType.None)  // NOT SUPPORTED! None: the randomizer has nothing left.
        {
            return Point2D.minusOne;
        }

        // The movable decision is separate from the rolled type. When a movable fits, the rolled
        // type becomes the blocker placed behind it.
        if (Random.value <= movableProbability && movableNumber > 0)       // We decide if we actually want to place a movable or a normal obstacle
        {
            movableDecision = true;
        }

        for (int i = 0; i < tileTriples.Count; ++i)
        {
            // Only the side slots, indexes 0 and 2, are considered; index 1 is the route node
            // itself.
            for (int j = 0; j < 3; j += 2)
            {
                PositionDirection side = tileTriples[i][j];

                if (side != null && occupationMask[side.position.x][side.position.y] == false
                    && temporaryOccupationMask[side.position.x][side.position.y] == false)             // Checks if the spot is not occupied or checked!
                {
                    if (movableDecision == true)
                    {
                        // The cell beyond the side slot, away from the route. For example, node
                        // (3,3) with side (3,4) gives beyond (3,5). A movable needs that cell in
                        // bounds and free.
                        int beyondX = side.position.x + (side.position.x - tileTriples[i][1].position.x);
                        int beyondY = side.position.y + (side.position.y - tileTriples[i][1].position.y);
                        if (CheckIfOutOfBoundry(beyondX, beyondY) == false && occupationMask[beyondX][beyondY] == false
                            && temporaryOccupationMask[beyondX][beyondY] == false)
                        {
                            allowedMovables.Add(new Point2D(i, j));
                            continue;
                        }
                    }
                    allowedLayerTiles.Add(new Point2D(i, j));
                }
            }
        }

        // If we reset the last obstacle list we can allocate enough memory from the beginning!
        if (allowedLayerTiles.Count != 0 || allowedMovables.Count != 0)
        {
            // The old batch is dropped only when a new one will actually be created.
            lastPlayerObstacles[playerIndex].Clear();
        }

        if (allowedMovables.Count != 0)        // Movable found
        {
            movableProbability -= generalParameters.movablePropabilityDrop;
            movableNumber -= 1;
            // When a movable is chosen, the returned slot is the movable's, so the player stops
            // beside the movable, with the blocker one cell further out.
            found = allowedMovables[Random.Range(0, allowedMovables.Count)];

            GeneratorTile movable = new GeneratorTile();
            movable.position = tileTriples[found.x][found.y].position;
            movable.type = TileType.Movable;            
            lastPlayerObstacles[playerIndex].Add(movable);

            int beyondX = movable.position.x + (movable.position.x - tileTriples[found.x][1].position.x);
            int beyondY = movable.position.y + (movable.position.y - tileTriples[found.x][1].position.y);
            // Records where the blocker goes and the route direction it receives.
            directionMask = new PositionDirection(new Point2D(beyondX, beyondY), tileTriples[found.x][1].direction);

            tiles[movable.position.x][movable.position.y].ObstacleLayer = movable;
            occupationMask[movable.position.x][movable.position.y] = true;
        }

        if (allowedLayerTiles.Count != 0 || found != Point2D.minusOne)
        {
            GeneratorTile obstacle = new GeneratorTile();

            if(directionMask != null)
            {
                obstacle.position = directionMask.position;
                obstacle.parameters = directionMask.direction;
            }
            else
            {
                // Without a movable, a plain obstacle slot is chosen at random.
                found = allowedLayerTiles[Random.Range(0, allowedLayerTiles.Count)];
                obstacle.position = tileTriples[found.x][found.y].position;
                obstacle.parameters = tileTriples[found.x][1].direction;
            }

            obstacle.type = type;
            lastPlayerObstacles[playerIndex].Add(obstacle);

            // Non-tunnel obstacles carry no direction and live on the obstacle layer. A tunnel
            // keeps the route direction and goes on the ground layer, so the sideways approach is
            // not aligned with it and it blocks.
            if (obstacle.type != TileType.Tunnel)
            {
                obstacle.parameters = Point2D.minusOne;
                tiles[obstacle.position.x][obstacle.position.y].ObstacleLayer = obstacle;
            }
            else
            {
                tiles[obstacle.position.x][obstacle.position.y].GroundLayer = obstacle;
            }

            occupationMask[obstacle.position.x][obstacle.position.y] = true;
        }

        // Returns (triple index, side index), or minusOne when nothing was placed.
        return found;
    }

    /// <summary>
    /// Moves player to target position and places an obstacle in place of the previous one
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <param name="target"></param>
    /// <param name="obstacleArea"></param>
    private void MovePlayer(int playerIndex, PositionDirection target, PositionDirection obstacleArea)
    {        
        GeneratorTile player = playerTiles[playerIndex];

        // A player is expected to stand on a cell whose obstacle layer is set, whether by the
        // player itself or by the objective under its first move.
        if(tiles[player.position.x][player.position.y].ObstacleLayer != null)
        {
            if (tiles[player.position.x][player.position.y].ObstacleLayer.type == TileType.Player)
            {
                // Only the player tile is removed, so an objective underneath stays in place.
                tiles[player.position.x][player.position.y].Pop();
            }
        }
        else                // Another type of tile was removed where player was standing
        {
            throw new System.Exception("That should have never happened!");
        }

        // If this player was resting against another player, that stopper is released. It becomes
        // active again once no player rests against it, when its timesUsed returns to 0. Muted
        // stoppers are never released.
        if (player.playerObstaclePointer != null)
        {
            if (player.playerObstaclePointer.type != TileType.Muted)
            {
                --player.playerObstaclePointer.timesUsed;
                if (player.playerObstaclePointer.timesUsed == 0 )
                {
                    activePlayerTiles[player.playerObstaclePointer.id] = true;
                }
                else if(player.playerObstaclePointer.timesUsed < 0)
                {
                    throw new System.Exception("This should have never happened! Times used < 0!!!");
                }
            }
            player.playerObstaclePointer = null;
        }

        player.position = target.position;
        // The new direction points away from the stopping obstacle. For example, target (3,3) and
        // obstacle (3,4) give (0,-1).
        player.direction = target.position - obstacleArea.position;

        tiles[player.position.x][player.position.y].ObstacleLayer = player;

        // A movable coupled on the previous move is dragged to the cell one step behind the new
        // position along the route, then uncoupled.
        if(player.movablePointer != null)
        {
            GeneratorTile movable = player.movablePointer;
            ++movable.timesUsed;
            tiles[movable.position.x][movable.position.y].ObstacleLayer = null;
            movable.position = new Point2D(target.previous.position.x, target.previous.position.y);
            tiles[target.previous.position.x][target.previous.position.y].ObstacleLayer = movable;
            
            player.movablePointer = null;
            movable.movablePointer = null;         // De-couple movables!
        }

        ClearOccupationMask(temporaryOccupationMask);
        // Marks the whole chain from target back to the start, including cells crossed through
        // tunnels and teleports, so nothing is placed on them later.
        MarkOccupationMask(occupationMask, target);

        if (playerHitThisRoundID != -1 )     
        {
            GeneratorTile hitPlayer = null;
            
            for(int i = 0; i < playerTiles.Count; ++i)
            {
                if(playerTiles[i].id == playerHitThisRoundID)
                {
                    hitPlayer = playerTiles[i];  
                    // The hit player is frozen while it serves as this player's stopper.
                    activePlayerTiles[i] = false;
                }
            }            

            // The hit player may instead become permanently Muted, which keeps it inactive because
            // release skips Muted stoppers.
            if(Random.value <= mutedProbability && mutedNumber > 0)
            {
                mutedNumber--;
                mutedProbability -= generalParameters.mutedProbabilityDrop;
                hitPlayer.type = TileType.Muted;
            }            
            playerTiles[playerIndex].playerObstaclePointer = hitPlayer;           
        }

        // Ground tiles are credited only when the route actually went past them.
        if (groundObstacleUsed)
        {
            for(int i = 0; i < lastGroundObstacle.Count; ++i)
            {
                lastGroundObstacle[i].timesUsed++;            // increase number of times used as a result of player movement
            }
        }
        playerHitThisRoundID = -1;

        GeneratorTile obstacle = tiles[obstacleArea.position.x][obstacleArea.position.y].Peek();
        // Stopping beside a movable couples the two, so the movable is dragged along on this
        // player's next move.
        switch (obstacle.type)
        {
            case TileType.Movable:
                if (obstacle.movablePointer != null)
                {
                    throw new System.Exception("This should not have happened!");
                }
                obstacle.movablePointer = player;
                player.movablePointer = obstacle;
                break;
        }

        // The hint records the travel direction in generation order; PrepareHints later flips and
        // reverses it.
        HintMoveData hintMoveData = new HintMoveData();
        hintMoveData.tileID = playerIndex;
        hintMoveData.direction = target.direction;
        hintData.Add(hintMoveData);
    }

    private void MarkOccupationMask(bool[][] mask, List<PositionDirection> path)
    {
        for (int i = 0; i < path.Count; ++i)
        {
            PositionDirection node = path[i];
            // Follows previous links to the route start, so every cell on the route is marked, not
            // only the stop.
            do
            {
                mask[node.position.x][node.position.y] = true;
                node = node.previous;
            } while (node != null);
        }
    }

    private void MarkOccupationMask(bool[][] mask, PositionDirection target)
    {
        PositionDirection node = target;
        do
        {
            mask[node.position.x][node.position.y] = true;
            node = node.previous;
        } while (node != null);
    }

    private void ClearOccupationMask(bool[][] mask)
    {
        // Resets every cell of the mask to false.
        for (int i = 0; i < mapSize.x; ++i)
        {
            for (int j = 0; j < mapSize.y; ++j)
            {
                mask[i][j] = false;
            }
        }
    }

    private bool CheckIfOutOfBoundry(int x, int y)
    {
        if (x < 0 || x >= mapSize.x || y < 0 || y >= mapSize.y)
        {
            return true;
        }
        return false;
    }

    private Point2D SearchForBestObstacle(List<PositionDirection[]> tileTriples, int playerIndex, bool recursive)
    {
        List<Point2D> foundPlayers = new List<Point2D>();
        List<Point2D> foundMovables = new List<Point2D>();
        List<Point2D> foundImmovables = new List<Point2D>();
        Point2D found = Point2D.minusOne;
        GeneratorTile tile = null;

        // Scans both side slots of every candidate; null sides at the map edge are skipped.
        for (int i = 0; i < tileTriples.Count; ++i)
        {
            for (int j = 0; j < 3; j += 2)
            {
                PositionDirection side = tileTriples[i][j];
                if(side != null)
                {
                    tile = tiles[side.position.x][side.position.y].Peek();
                }
                else
                {
                    continue;
                }

                if (tile != null)           // If we do not find any tile at close range then we proceed to creation
                {
                    // Touching a player zeroes the budget, so no further obstacles are declined
                    // this round.
                    if (tile.type == TileType.Player)   // Path to the player was not empty, hence no skips to be had!
                    {
                        playerSkips[playerIndex] = 0;
                    }
                    else if (playerSkips[playerIndex] > 0)
                    {
                        // Otherwise, while budget remains, the first non-player obstacle found is
                        // declined, costing one skip and ending the search.
                        --playerSkips[playerIndex];
                        return Point2D.minusOne;
                    }

                        switch (tile.type)
                    {
                        case TileType.Player:
                            // A player can never use itself as a stopper.
                            if (tile.id != playerTiles[playerIndex].id)         // Can recollide itself...kind of! But automatically corrects to closest player
                            {
                                foundPlayers.Add(new Point2D(i, j));
                            }
                            break;
                        case TileType.Immovable:
                            foundImmovables.Add(new Point2D(i, j));
                            break;
                        case TileType.Tunnel:
                            // Tunnels block only when aligned with the route direction, so a
                            // sideways approach hits their side.
                            if (tile.parameters == tileTriples[i][1].direction || tile.parameters == tileTriples[i][1].direction.Opposite())
                            {
                                foundImmovables.Add(new Point2D(i, j));
                            }
                            break;
                        case TileType.Movable:
                            // Only uncoupled movables, other than one already coupled to this
                            // player, qualify.
                            if (playerTiles[playerIndex].movablePointer != tile && tile.movablePointer == null)
                            {
                                foundMovables.Add(new Point2D(i, j));
                            }
                            break;
                    }
                }
            }
        }

        // Players should take precedence before other obstacles, also players dont need to be created ^^
        if (foundPlayers.Count != 0)
        {
            // Other players win over every other obstacle type.
            int pick = Random.Range(0, foundPlayers.Count);
            PositionDirection playerSide = tileTriples[foundPlayers[pick].x][foundPlayers[pick].y];
            // Recursive calls only test a blocker and never count touches or record hits.
            if (!recursive)
            {
                playerTouches++;
                playerHitThisRoundID = tiles[playerSide.position.x][playerSide.position.y].ObstacleLayer.id;
                tiles[playerSide.position.x][playerSide.position.y].ObstacleLayer.timesUsed++;
            }            
            return foundPlayers[pick];
        }
        else if (foundMovables.Count != 0)  // Even if the probability is not met, a movable creation will be initiated if such position exists
        {
            List<Point2D> viableMovables = new List<Point2D>(foundMovables.Count);
            List<Point2D> viableBlockers = new List<Point2D>();
            for (int i = 0; i < foundMovables.Count; ++i)           // Need to check whether the opposite site can even be moved!
            {
                // A movable is viable only if the cell beyond it, away from the route, holds a
                // valid stopper. This is tested with a one-triple recursive search.
                List<PositionDirection[]> farTriples = new List<PositionDirection[]>(1);
                PositionDirection[] farTriple = new PositionDirection[3];
                farTriple[1] = tileTriples[foundMovables[i].x][foundMovables[i].y];
                int targetX = tileTriples[foundMovables[i].x][foundMovables[i].y].position.x +
                    (tileTriples[foundMovables[i].x][foundMovables[i].y].position.x - tileTriples[foundMovables[i].x][1].position.x);
                int targetY = tileTriples[foundMovables[i].x][foundMovables[i].y].position.y +
                    (tileTriples[foundMovables[i].x][foundMovables[i].y].position.y - tileTriples[foundMovables[i].x][1].position.y);
                if (CheckIfOutOfBoundry(targetX, targetY))
                {
                    continue;
                }
                Point2D beyond = new Point2D(targetX, targetY);
                farTriple[0] = new PositionDirection(beyond, farTriple[1].direction);
                farTriples.Add(farTriple);
                if(SearchForBestObstacle(farTriples, playerIndex, true) != Point2D.minusOne)
                {
                    viableMovables.Add(foundMovables[i]);
                    viableBlockers.Add(beyond);
                }
            }
            if (viableMovables.Count != 0)
            {
                
                int pick = Random.Range(0, viableMovables.Count);
                // When the blocker behind the chosen movable is a player or muted player, it
                // counts as a touch and that player becomes the hit player.
                if( tiles[viableBlockers[pick].x][viableBlockers[pick].y].ObstacleLayer != null)
                {
                    if(tiles[viableBlockers[pick].x][viableBlockers[pick].y].ObstacleLayer.type == TileType.Player
                        || tiles[viableBlockers[pick].x][viableBlockers[pick].y].ObstacleLayer.type == TileType.Muted)
                    {
                        playerTouches++;
                        playerHitThisRoundID = tiles[viableBlockers[pick].x][viableBlockers[pick].y].ObstacleLayer.id;
                        tiles[viableBlockers[pick].x][viableBlockers[pick].y].ObstacleLayer.timesUsed++;
                    }
                }
                found = viableMovables[pick];
            }
        }
        else if (foundImmovables.Count != 0)
        {
            int pick = Random.Range(0, foundImmovables.Count);                       
            found = foundImmovables[pick];
        }

        // Increment times used for found ground tiles. This is probably not the best place to do this, but there is no other so come with me if you want to live!
        if (found != Point2D.minusOne)
        {
            // Credits the chosen side tile. For a movable, the blocker behind it was already
            // credited inside the recursive search.
            int x = tileTriples[found.x][found.y].position.x;
            int y = tileTriples[found.x][found.y].position.y;
            GeneratorTile foundTile = tiles[x][y].Peek();
            foundTile.timesUsed++;
        }
        
        return found;
    }

    /// <summary>
    /// Adds perpendicular tiles to the tile indexer. 
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    private List<PositionDirection[]> AddSurroundingTiles(List<PositionDirection> path)
    {
        // One triple per candidate, in path order, so triple indexes match emptyPath indexes.
        List<PositionDirection[]> tileTriples = new List<PositionDirection[]>(path.Count);
        for (int i = 0; i < path.Count; ++i)
        {
            tileTriples.Add(AddAdjacent(path[i]));
        }

        return tileTriples;
    }

    private bool CheckAndPlaceGroundLayerTile(List<PositionDirection> path)
    {
        // Each attempt first rolls against groundLayerProbability, which drops after every
        // placement.
        if (Random.value <= groundLayerProbability)
        {
            // Only unmasked cells can receive a ground tile.
            List<PositionDirection> viableTiles = GetNotMaskedTiles(path);

            if (viableTiles.Count != 0)
            {
                TileType type = groundLayerRandomizer.GetRandom();
                if (type != TileType.Destructible)        // NOT SUPPORTED!
                {
                    PositionDirection selected = viableTiles[Random.Range(0, viableTiles.Count)];
                    GeneratorTile tile = new GeneratorTile();
                    switch (type)
                    {
                        case TileType.Tunnel:
                            // A tunnel placed on the route runs along the travel direction, so the
                            // current move passes through it.
                            tile.parameters = selected.direction;
                            break;
                        case TileType.Direction:
                            // A direction tile points against travel, which is the case
                            // CalculateEmptyPath treats as a branching point.
                            tile.parameters = selected.direction.Opposite();
                            break;
                        case TileType.Teleport:
                            // The entrance is marked first so it cannot be picked as its own exit.
                            occupationMask[selected.position.x][selected.position.y] = true;    // So that optimization does not come in the way.
                            // The exit avoids the entrance's row and column anywhere on the map.
                            Point2D[] freeLoc = GetRandomEmptyLocations(1, Point2D.zero, true, selected.position);
                            if (freeLoc != null)
                            {
                                // Each end stores the other's cell in its parameters.
                                GeneratorTile teleportExit = new GeneratorTile(TileType.Teleport, new Point2D(freeLoc[0].x, freeLoc[0].y), selected.position);
                                tiles[freeLoc[0].x][freeLoc[0].y].GroundLayer = teleportExit;
                                groundObstacles.Add(teleportExit);
                                occupationMask[freeLoc[0].x][freeLoc[0].y] = true;          // Needs to be done so that teleports are not placed first standing / last standing.
                                tile.parameters = freeLoc[0];
                            }
                            else
                            {
                                // With no exit cell available, the entrance mark is undone and
                                // nothing is placed.
                                occupationMask[selected.position.x][selected.position.y] = false;
                                return false;
                            }                                                                
                            break;
                    }
                    tile.position = new Point2D(selected.position.x, selected.position.y);
                    tile.type = type;
                    groundObstacles.Add(tile);

                    
                    groundLayerProbability -= generalParameters.groundLayerProbabilityDrop;
                    tiles[selected.position.x][selected.position.y].GroundLayer = tile;
                    occupationMask[selected.position.x][selected.position.y] = true;

                    return true;
                }
            }
        }
        return false;
    }

    private List<PositionDirection> GetNotMaskedTiles(List<PositionDirection> tiles)
    {
        // Keeps path nodes whose cell is not yet in occupationMask, preserving their order.
        List<PositionDirection> results = new List<PositionDirection>(tiles.Count);
        for (int i = 0; i < tiles.Count; ++i)
        {
            if (occupationMask[tiles[i].position.x][tiles[i].position.y] == false)
            {
                results.Add(tiles[i]);
            }
        }

        return results;
    }

    private PositionDirection[] AddAdjacent(PositionDirection tile)
    {
        PositionDirection[] triple = new PositionDirection[3];
        // Perpendicular neighbours come from swapping the direction's components. For example,
        // node (3,3) heading (1,0) gives sides (3,4) and (3,2); out-of-map sides stay null.
        int newX = tile.position.x + tile.direction.y;
        int newY = tile.position.y + tile.direction.x;

        if (newX >= 0 && newX < mapSize.x && newY >= 0 && newY < mapSize.y)
        {
            triple[0] = new PositionDirection(new Point2D(newX, newY), tile.direction);
        }                    

        newX = tile.position.x - tile.direction.y;
        newY = tile.position.y - tile.direction.x;

        if (newX >= 0 && newX < mapSize.x && newY >= 0 && newY < mapSize.y)
        {
            triple[2] = new PositionDirection(new Point2D(newX, newY), tile.direction);
        }

        triple[1] = tile;

        return triple;
    }

    /// <summary>
    /// Transfers generated data into an easy to serialize/parse output format
    /// </summary>
    /// <returns></returns>
    private void PrepareTileData()
    {
        // Runs only once per generated map, guarding against CheckStartingPositions and Generate
        // both calling it.
        if(outputTileData.Count != 0)
        {
            return;
        }

        // Counts entries written so far, so generatorToHint stores each player's index in
        // outputTileData.
        int outputIndex = 0; 
        for (int i = 0; i < mapSize.x; ++i)
        {
            for (int j = 0; j < mapSize.y; ++j)
            {
                // Per cell, the ground tile is written before the obstacle tile, scanning x outer
                // and y inner.
                GeneratorTile tile = tiles[i][j].GroundLayer;
                if (tile != null)
                {
                    outputTileData.Add(new TileData(tile.type, tile.position, tile.parameters));
                    outputIndex++;
                }

                tile = tiles[i][j].ObstacleLayer;
                if (tile != null)
                {
                    if(tile.type == TileType.Player || tile.type == TileType.Muted)
                    {
                        generatorToHint.Add(tile.id, outputIndex);
                        // A player resting against a muted player gets an extra hint with its
                        // current direction. After the reversal it becomes the first hint.
                        if (tile.type == TileType.Player && tile.playerObstaclePointer != null && tile.playerObstaclePointer.type == TileType.Muted)
                        {
                            HintMoveData hintMoveData = new HintMoveData();
                            hintMoveData.tileID = tile.id;
                            hintMoveData.direction = tile.direction;
                            hintData.Add(hintMoveData);
                        }
                    }
                    outputTileData.Add(new TileData(tile.type, tile.position, tile.parameters));
                    outputIndex++;
                }
            }
        }

        // Hints need generatorToHint filled by the scan above, and both must exist before the map
        // is shifted and turned.
        PrepareHints();
        CheckAndTurnMap();
    }

    private void PrepareHints()
    {
        List<HintMoveData> hints = new List<HintMoveData>();

        foreach(var el in hintData)
        {
            HintMoveData hint = new HintMoveData();
            // Each move is flipped and its player id is translated to the output index.
            hint.direction = el.direction.Opposite();
            if(!generatorToHint.TryGetValue(el.tileID, out hint.tileID))
            {
                throw new System.Exception("Player ids mismatch!");
            }
            hints.Add(hint);
        }
        // Reversed, so the last generated move becomes the first hint.
        hints.Reverse();
        hintData = hints;
    }

    /// <summary>
    /// Moves the map to the origin and turns it when it is wider than it is tall.
    /// </summary>
    private void CheckAndTurnMap()
    {
        // Each Point2D holds (min, max) for one axis, starting from the widest possible values.
        Point2D borderX = new Point2D(int.MaxValue, int.MinValue);
        Point2D borderY = new Point2D(int.MaxValue, int.MinValue);
        int x, y, dx, dy;
        foreach (TileData el in outputTileData)
        {
            if(el.position.x < borderX.x)
            {
                borderX.x = el.position.x;
            }
            if(el.position.x > borderX.y)
            {
                borderX.y = el.position.x;
            }

            if(el.position.y < borderY.x)
            {
                borderY.x = el.position.y;
            }
            if(el.position.y > borderY.y)
            {
                borderY.y = el.position.y;
            }
        }  
        
        // Bounding box size in cells. For example, x from 2 to 6 gives 5.
        int xSize = borderX.y - borderX.x + 1;
        int ySize = borderY.y - borderY.x + 1;    
            
        foreach(TileData el in outputTileData)
        {
            // Shifts every tile so the bounding box starts at (0,0).
            el.position.x -= borderX.x;
            el.position.y -= borderY.x;

            // The teleport data holds its partner's position, so it moves with the tiles.
            if(el.tileType == TileType.Teleport)
            {
                el.additionalData.x -= borderX.x;
                el.additionalData.y -= borderY.x;
            }
        }

        // Only maps wider than tall are turned; the translation above applies either way.
        if (xSize > ySize)
        {
            foreach(TileData el in outputTileData)
            {
                x = el.position.x;
                y = el.position.y;

                // Position (x, y) becomes (y, xSize-1-x). For example, with xSize 5, (4,1) becomes
                // (1,0) and (3,1) becomes (1,1).
                el.position.x = y;
                el.position.y = xSize - 1 - x;

                if(el.tileType == TileType.Direction || el.tileType == TileType.Tunnel)
                {
                    x = el.additionalData.x;
                    y = el.additionalData.y;

                    el.additionalData.x = y;
                    // Direction vectors use the same turn without translation: (x, y) becomes (y,
                    // -x). For example, (1,0) becomes (0,-1), matching the step from (1,1) to
                    // (1,0) above.
                    el.additionalData.y = -x;
                }
                else if(el.tileType == TileType.Teleport)
                {
                    x = el.additionalData.x;
                    y = el.additionalData.y;

                    el.additionalData.x = y;
                    // The partner cell is a position, so it uses the position formula.
                    el.additionalData.y = xSize - 1 - x;                    
                }               
            }

            foreach(HintMoveData el in hintData)
            {
                dx = el.direction.x;
                dy = el.direction.y;

                // Hint directions turn like tile directions, so hints stay consistent with the
                // turned map.
                el.direction.x = dy;
                el.direction.y = -dx;
            }
        }
    }
}
