using System.Collections.Generic;
using UnityEngine;

// Top level container for the map generator.
public class MapGenerator
{
    private MapGeneratorParameters generalParameters = null;

    /// <summary>
    /// Tiles reserved for good: goals, placed obstacles, ground tiles and every route already used.
    /// </summary>
    private bool[][] occupationMask;                       // After a valid move, all touched tiles are set to true
    private bool[][] temporaryOccupationMask;              // To ensure path validity
    private TileLayers<GeneratorTile>[][] tiles;           // State of the map at the moment    

    private ModularRandomizer<TileType> obstacleLayerRandomizer;      // TileType randomizers  
    private ModularRandomizer<TileType> groundLayerRandomizer;        // TileType randomizers

    private List<GeneratorTile> playerTiles = new List<GeneratorTile>();
    private int playerTouches;
    private Point2D[] objectives;
    private List<int> stepNumber = new List<int>();
    /// <summary>
    /// A negative or zero value means no skips remain for the current round.
    /// </summary>
    private List<int> playerSkips = new List<int>();                    // So that characters with no obstacles close move further
    private List<bool> activePlayerTiles = new List<bool>();

    private List<GeneratorTile>[] lastPlayerObstacles;                  // Tiles to be removed if not used
    private List<GeneratorTile> groundObstacles = new List<GeneratorTile>();
    private List<GeneratorTile> lastGroundObstacle = new List<GeneratorTile>();
    private bool groundObstacleUsed;  
    private bool firstMoveComplete = false;                             // Used in verification
    
    private List<PositionDirection> emptyPath = new List<PositionDirection>();
    private List<PositionDirection> emptyPathAfterGround = new List<PositionDirection>();

    private List<TileData> outputTileData = new List<TileData>();
    private List<HintMoveData> hintData = new List<HintMoveData>();
    /// <summary>
    /// Generator player id to index in outputTileData.
    /// </summary>
    private Dictionary<int, int> generatorToHint = new Dictionary<int, int>();

    #region Generation parameters
    private Point2D mapSize;                // Size of the level        

    /// <summary>
    /// -1 means no player was hit.
    /// </summary>
    private int playerHitThisRoundID;       // If last move was initiated by object, add the player to this tile
    private int objectiveNumber;
    private int playerNumber;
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

    private void Initialize(int seed)
    {
        obstacleLayerRandomizer = new ModularRandomizer<TileType>();
        groundLayerRandomizer = new ModularRandomizer<TileType>();
        // Seeds UnityEngine.Random's shared state. The same seed and parameters reproduce a level
        // as long as nothing else draws from it during generation.
        Random.InitState(seed);
    }

    /// <summary>
    /// Tries to generate a theoretically possible map
    /// </summary>
    /// <returns>Tile data list with all necessary tiles, null if failed</returns>
    public Tuple<List<TileData>, List<HintMoveData>> Generate(int seed)
    {
        Initialize(seed);
        RandomBasicParameters();
        InitializeStructuresAndVariables();
        PlaceBasicTiles();
        MakeFirstStep();

        while(MakeStep());

        RemoveNotUsedTiles();

        if(!CheckQuality())
        {
            return null;
        }

        PrepareTileData();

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

        // This check also fills outputTileData and hintData as a side effect.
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
        GeneratorTile tmp1;
        // lastPlayerObstacles holds only each player's latest created obstacles, since it is
        // cleared whenever an obstacle is reused or created. Only these, and ground tiles, can be
        // removed.
        for(int i = 0; i < playerNumber; ++i)
        {
            for(int j = 0; j < lastPlayerObstacles[i].Count; ++j)
            {
                tmp1 = lastPlayerObstacles[i][j];         
                if(tmp1.timesUsed < 1 && Random.value <= generalParameters.removeUnusedProbability)
                {
                    tiles[tmp1.position.x][tmp1.position.y].Pop();
                }
            }
        }

        for(int i = 0; i < groundObstacles.Count; ++i)
        {            
            if(groundObstacles[i].timesUsed < 1 && Random.value <= generalParameters.removeUnusedProbability)
            {
                tmp1 = groundObstacles[i];
                // Each teleport end stores its partner's position, so removing either end also
                // clears the other.
                if(tmp1.type == TileType.Teleport)
                {
                    tiles[tmp1.parameters.x][tmp1.parameters.y].GroundLayer = null;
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
        GameplayModel mdl;
        MapModel map;
        ObjectiveBehaviour objectiveBehaviour;
        TileModel tileModel;
        List<TileModel> players = new List<TileModel>();
        PrepareTileData();
        firstMoveComplete = false;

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
                                objectiveBehaviour.TileBehaviourEvent += delegate (TileModel t, TileModel t2)
                                {
                                    firstMoveComplete = true;
                                };
                            }
                            else if (tileModel.Type == TileType.Player || tileModel.Type == TileType.Muted)
                            {
                                players.Add(tileModel);
                            }
                        }
                    }
                }

                mdl = new GameplayModel(map, true);
                for(int k = 0; k < players.Count; ++k)
                {                    
                    if(players[k].Type == TileType.Muted)
                    {
                        (players[k].tileBehaviour as MutedPlayerTileBehaviour).Execute();
                    }                    
                }

                // Any goal event after a single move from the start means the level is too easy,
                // so it is rejected. players[i] relies on players being collected in scan order.
                mdl.HandlePlayerMovementInput(players[i].ID, Point2D.FromDirection((Direction)j));

                if (firstMoveComplete)
                {
                    return false;
                }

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
        Point2D[] tmp1 = GetRandomEmptyLocations(objectiveNumber, new Point2D(generalParameters.objectiveXOffset, generalParameters.objectiveYOffset), false, Point2D.zero);
        
        for (int i = 0; i < objectiveNumber; ++i)
        {
            occupationMask[tmp1[i].x][tmp1[i].y] = true;
            tiles[tmp1[i].x][tmp1[i].y].ObstacleLayer = new GeneratorTile(TileType.Objective, new Point2D(tmp1[i].x, tmp1[i].y), -1);
            objectives[i] = new Point2D(tmp1[i].x, tmp1[i].y);
        }

        for (int i = 0; i < playerNumber; ++i)
        {
            int r = Random.Range(0, objectiveNumber);
            // Each player starts on a randomly chosen goal, and two players may draw the same one.
            // The Objective tile stays on the obstacle layer under the player's position. That is
            // why MovePlayer pops the old tile only when it is a Player.
            playerTiles[i].position = tmp1[r];
        }
    }

    /// <summary>
    /// Transfers all possible parameters into approapriate variables and structures
    /// </summary>
    private void RandomBasicParameters()
    {
        // The + 1 makes the maximum sizes and counts reachable, since the int upper bound is
        // exclusive.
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
            playerTiles.Add(new GeneratorTile(TileType.Player, Point2D.minusOne, i));
            activePlayerTiles.Add(true);
            stepNumber.Add(0);
            playerSkips.Add(0);
            lastPlayerObstacles[i] = new List<GeneratorTile>();
        }        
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
        // The offset must be under half the map size on each axis, or the capacity is negative and
        // the List constructor throws.
        List<int> freeSpots = new List<int>((mapSize.x - 2 * offset.x) * (mapSize.y - 2 * offset.y));        
        Point2D[] retValue = new Point2D[count];        

        for (int i = offset.x; i < mapSize.x - offset.x; ++i)
        {
            for (int j = offset.y; j < mapSize.y - offset.y; ++j)
            {
                if (occupationMask[i][j] == false)
                {
                    if(notInLine && (i == reference.x || j == reference.y))
                    {
                        continue;
                    }
                    // Positions are stored as one index, j * mapSize.x + i, and decoded below.
                    // Example with mapSize.x = 5: (3,2) becomes 13, then 13 % 5 = 3 and 13 / 5 =
                    // 2.
                    freeSpots.Add(j * mapSize.x + i);
                }
            }
        }

        // Null only when no spot is free at all. count must not exceed the number of free spots.
        if(freeSpots.Count == 0)
        {
            return null;
        }
        
        for (int i = 0; i < count; ++i)
        {
            int t = Random.Range(0, freeSpots.Count);
            retValue[i] = new Point2D(freeSpots[t] % mapSize.x, freeSpots[t] / mapSize.x);
            freeSpots.RemoveAt(t);
        }
        return retValue;
    }

    /// <summary>
    /// Random direction generator. Tries to maximize the number of empty paths.
    /// </summary>
    /// <param name="playerIndex"></param>
    private void RandomPlayerDirection(int playerIndex)
    {
        List<Point2D> tmp2 = new List<Point2D>(4);

        for(int i = 0; i < 4; ++i)
        {
            // A direction qualifies only if at least two free tiles lie ahead.
            if(CountEmptyPath(playerTiles[playerIndex].position, Point2D.FromDirection((Direction)i)) >= 2)
            {
                tmp2.Add(Point2D.FromDirection((Direction)i));
            }
        }

        if (tmp2.Count != 0)
        {
            playerTiles[playerIndex].direction = tmp2[Random.Range(0, tmp2.Count)];
        }
        else
        {
            // No direction qualifies, so any direction is taken, even a blocked one.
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
        int pathCount = 0;
        int tmp1 = position.x;
        int tmp2 = position.y;

        // Bounds are checked before indexing, so the count stops at the map edge.
        while((tmp1 + direction.x >= 0) && (tmp1 + direction.x < mapSize.x) &&
            (tmp2 + direction.y >= 0) && (tmp2 + direction.y < mapSize.y))
        {
            if(tiles[tmp1 + direction.x][tmp2 + direction.y].Peek() == null)
            {
                ++pathCount;
                tmp1 += direction.x;
                tmp2 += direction.y;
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
        int tmp1 = position.x;
        int tmp2 = position.y;
        int count = 0;
        PositionDirection tmp3 = null;

        // Only the top-level call resets the lists. Recursive calls through ground tiles append to
        // emptyPathAfterGround and share lastGroundObstacle.
        if (anch == null)
        {
            emptyPath.Clear();
            emptyPathAfterGround.Clear();                      
            lastGroundObstacle.Clear();
            tmp3 = new PositionDirection(position, direction);
        }
        else
        {
            tmp3 = anch;
        }

        while ((tmp1 + direction.x >= 0) && (tmp1 + direction.x < mapSize.x) &&
           (tmp2 + direction.y >= 0) && (tmp2 + direction.y < mapSize.y))
        {    
            bool flag = false;       
            GeneratorTile tmp4 = tiles[tmp1 + direction.x][tmp2 + direction.y].Peek();

            if (tmp4 == null)
            {
                tmp1 += direction.x;
                tmp2 += direction.y;

                // Each node links to the one before it, so any path tile can be walked back to the
                // starting position.
                tmp3 = new PositionDirection(new Point2D(tmp1, tmp2), direction, tmp3);
                if (anch == null)
                {
                    emptyPath.Add(tmp3);
                }
                else if (count++ > 0)
                {
                    emptyPathAfterGround.Add(tmp3);
                }
            }
            else
            {
                switch (tmp4.type)
                {
                    case TileType.Tunnel:
                        // A tunnel is passable only along its axis; approached across it, it stops
                        // the path.
                        if (tmp4.parameters == direction || tmp4.parameters == direction.Opposite())
                        {
                            lastGroundObstacle.Add(tmp4);
                            tmp3 = new PositionDirection(new Point2D(tmp1 + direction.x, tmp2 + direction.y), direction, tmp3);
                            CalculateEmptyPath(new Point2D(tmp1 + direction.x, tmp2 + direction.y), direction, tmp3);
                            flag = true;
                        }
                        else
                        {
                            flag = true;
                            break;
                        }
                            
                        break;
                    case TileType.Teleport:
                        tmp3 = new PositionDirection(new Point2D(tmp1 + direction.x, tmp2 + direction.y), direction, tmp3);                        
                        lastGroundObstacle.Add(tmp4);
                        lastGroundObstacle.Add(tiles[tmp4.parameters.x][tmp4.parameters.y].GroundLayer);
                        // The path continues from the exit position in the same direction, and
                        // both teleport ends are recorded.
                        CalculateEmptyPath(tmp4.parameters, direction, tmp3);
                        flag = true;
                        break;
                    case TileType.Direction:
                        // A direction tile is entered only when it faces against the motion. From
                        // there the path branches in the three directions other than back.
                        if (tmp4.parameters == direction.Opposite())
                        {
                            lastGroundObstacle.Add(tmp4);
                            tmp3 = new PositionDirection(new Point2D(tmp1 + direction.x, tmp2 + direction.y), direction, tmp3);
                            for (int i = 0; i < 4; ++i)
                            {
                                if (i == (int)tmp4.parameters.ToDirection())
                                {
                                    continue;
                                }
                                CalculateEmptyPath(new Point2D(tmp1 + direction.x, tmp2 + direction.y),
                                    Point2D.FromDirection((Direction)i), tmp3);
                            }
                        }
                        flag = true;
                        break;
                    default:
                        flag = true;
                        break;
                }
            }

            if(flag)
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
        groundObstacleUsed = false;
        if (emptyPath.Count == 0 && emptyPathAfterGround.Count == 0)
        {
            playerSkips[playerIndex]--;
            return false;
        }

        // A route through a ground tile replaces the plain route whenever it has any tile, so the
        // move uses the ground tile.
        if (emptyPathAfterGround.Count >= (1))
        {
            emptyPath = new List<PositionDirection>(emptyPathAfterGround);
            groundObstacleUsed = true;
        }

        // When there is more than one candidate, the last reachable tile is dropped.
        if (emptyPath.Count > 1)
        {
            emptyPath.RemoveAt(emptyPath.Count - 1);
        }

        return true;
    }

    private void MakeFirstStep()
    {
        for (int i = 0; i < playerTiles.Count; ++i)
        {
            // Directions are random only here; later ones come from MovePlayer.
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
        bool flag = false;          // Detects if any player made move
        bool flag2 = false;         // Detects if all players are out of valid moves

        // The skip budget is refilled every round.
        for (int i = 0; i < playerSkips.Count; ++i)             // Determines after how many unsuccessful step attempts to stop the algorithm
        {
            playerSkips[i] = generalParameters.maxPlayerSkips;
        }

        // A round repeats until every player is inactive or has no skips left. It returns true if
        // anyone moved, which lets Generate keep calling it.
        while(!flag2)
        {
            for (int i = 0; i < playerTiles.Count; ++i)
            {
                if (MakeOnePlayerStep(i))
                {
                    flag = true;
                }
            }

            flag2 = true;

            for (int i = 0; i < playerNumber; ++i)
            {
                if (playerSkips[i] > 0 && activePlayerTiles[i] == true)
                {
                    flag2 = false;
                }
            }
        }

        return flag;
    }

    /// <summary>
    /// Makes only one step for determined by index player, returns false if no move could be done
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <returns></returns>
    private bool MakeOnePlayerStep(int playerIndex)
    {
        bool flag = false;
        if(activePlayerTiles[playerIndex] ==  false)
        {
            return false;
        }
        // At the cap, zeroing skips lets MakeStep stop waiting for this player.
        if (stepNumber[playerIndex] >= generalParameters.maxStepNumber)
        {
            playerSkips[playerIndex] = 0;
            return false;
        }

        // Random.Range on ints excludes the upper bound, hence the + 1. The player tries this many
        // moves in a row and stops at the first failure.
        int multiRun = Random.Range(generalParameters.minPlayerMoves, generalParameters.maxPlayerMoves + 1);
        for (int i = 0; i < multiRun; ++i)
        {
            if (LocateObstacleAndMovePlayer(playerIndex) == true)
            {
                ++stepNumber[playerIndex];
                flag = true;
            }
            else
            { 
                break;              // Move only if all u can yo!
            }
        }

        return flag;
    }

    /// <summary>
    /// Locates obstacle in the path for the player given by its index. Calculates empty path 
    /// and moves player according to the result.
    /// </summary>
    /// <param name="playerIndex"></param>
    private bool LocateObstacleAndMovePlayer(int playerIndex)
    {
        int tmp1;
        CalculateEmptyPath(playerTiles[playerIndex].position, playerTiles[playerIndex].direction);

        if (!VerifyAndAdjustEmptyPath(playerIndex))
        {
            return false;
        }

        // A newly placed ground tile changes the route, so the path is recalculated and verified
        // again.
        if (CheckAndPlaceGroundLayerTile(emptyPath))     // One layer tiles ground tiles - one per step!
        {
            CalculateEmptyPath(playerTiles[playerIndex].position, playerTiles[playerIndex].direction);
        }

        if (!VerifyAndAdjustEmptyPath(playerIndex))
        {
            return false;
        }
                
        List<PositionDirection[]> indexers = AddSurroundingTiles(emptyPath);
        tmp1 = playerSkips[playerIndex];
        Point2D found = SearchForBestObstacle(indexers, playerIndex, false);         // Searches for an already placed obstacle first

        if (found != Point2D.minusOne)
        {
            lastPlayerObstacles[playerIndex].Clear();
            MovePlayer(playerIndex, indexers[found.x][1], indexers[found.x][found.y]);
            return true;
        }
        // The search spent a skip, so this attempt ends without creating an obstacle.
        if (playerSkips[playerIndex] != tmp1)
        {
            return false;
        }

        // The whole candidate route, including every branch through ground tiles, is reserved so a
        // new obstacle is never placed on it. MovePlayer clears this mask again after every move.
        MarkOccupationMask(temporaryOccupationMask, emptyPath);
        found = CreateObstacle(indexers, playerIndex);

        if (found != Point2D.minusOne)
        {
            MovePlayer(playerIndex, indexers[found.x][1], indexers[found.x][found.y]);
            return true;
        }
        else
        {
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
        TileType type = obstacleLayerRandomizer.GetRandom();
        if (type == TileType.Destructible)  // NOT SUPPORTED!
        {
            return Point2D.minusOne;
        }

        // Decided once per obstacle. Spots without a free tile behind them still become plain
        // obstacle candidates.
        if (Random.value <= movableProbability && movableNumber > 0)       // We decide if we actually want to place a movable or a normal obstacle
        {
            movableDecision = true;
        }

        for (int i = 0; i < tileTriples.Count; ++i)
        {
            for (int j = 0; j < 3; j += 2)
            {
                PositionDirection tmp1 = tileTriples[i][j];

                if (tmp1 != null && occupationMask[tmp1.position.x][tmp1.position.y] == false
                    && temporaryOccupationMask[tmp1.position.x][tmp1.position.y] == false)             // Checks if the spot is not occupied or checked!
                {
                    if (movableDecision == true)
                    {
                        // This is the tile beyond the side tile, away from the path: side + (side
                        // - path). Example: path (4,2), side (4,3) gives (4,4). A movable is
                        // allowed only if this tile is inside the map and free, because the
                        // blocker that stops the movable goes there.
                        int tmp2 = tmp1.position.x + (tmp1.position.x - tileTriples[i][1].position.x);
                        int tmp3 = tmp1.position.y + (tmp1.position.y - tileTriples[i][1].position.y);
                        if (CheckIfOutOfBoundry(tmp2, tmp3) == false && occupationMask[tmp2][tmp3] == false
                            && temporaryOccupationMask[tmp2][tmp3] == false)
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
            lastPlayerObstacles[playerIndex].Clear();
        }

        if (allowedMovables.Count != 0)        // Movable found
        {
            // Every placed movable lowers the chance of another one.
            movableProbability -= generalParameters.movablePropabilityDrop;
            movableNumber -= 1;
            found = allowedMovables[Random.Range(0, allowedMovables.Count)];

            GeneratorTile tmp3 = new GeneratorTile();
            tmp3.position = tileTriples[found.x][found.y].position;
            tmp3.type = TileType.Movable;            
            lastPlayerObstacles[playerIndex].Add(tmp3);

            int tmp4 = tmp3.position.x + (tmp3.position.x - tileTriples[found.x][1].position.x);
            int tmp5 = tmp3.position.y + (tmp3.position.y - tileTriples[found.x][1].position.y);
            directionMask = new PositionDirection(new Point2D(tmp4, tmp5), tileTriples[found.x][1].direction);

            tiles[tmp3.position.x][tmp3.position.y].ObstacleLayer = tmp3;
            occupationMask[tmp3.position.x][tmp3.position.y] = true;
        }

        if (allowedLayerTiles.Count != 0 || found != Point2D.minusOne)
        {
            GeneratorTile tmp1 = new GeneratorTile();

            // A movable was placed, so the chosen obstacle type goes behind it rather than beside
            // the path. The returned index then points at the movable.
            if(directionMask != null)
            {
                tmp1.position = directionMask.position;
                tmp1.parameters = directionMask.direction;
            }
            else
            {
                found = allowedLayerTiles[Random.Range(0, allowedLayerTiles.Count)];
                tmp1.position = tileTriples[found.x][found.y].position;
                tmp1.parameters = tileTriples[found.x][1].direction;
            }

            tmp1.type = type;
            lastPlayerObstacles[playerIndex].Add(tmp1);

            // A Tunnel lies on the ground layer with its axis along the path. It is passable along
            // that axis and blocks a move across it, which is the move that must stop beside the
            // path. Other obstacles need no parameters.
            if (tmp1.type != TileType.Tunnel)
            {
                tmp1.parameters = Point2D.minusOne;
                tiles[tmp1.position.x][tmp1.position.y].ObstacleLayer = tmp1;
            }
            else
            {
                tiles[tmp1.position.x][tmp1.position.y].GroundLayer = tmp1;
            }

            occupationMask[tmp1.position.x][tmp1.position.y] = true;
        }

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
        GeneratorTile tmp1 = playerTiles[playerIndex];

        // At the first move the tile here may be an Objective, which stays in place.
        if(tiles[tmp1.position.x][tmp1.position.y].ObstacleLayer != null)
        {
            if (tiles[tmp1.position.x][tmp1.position.y].ObstacleLayer.type == TileType.Player)
            {
                tiles[tmp1.position.x][tmp1.position.y].Pop();
            }
        }
        else                // Another type of tile was removed where player was standing
        {
            throw new System.Exception("That should have never happened!");
        }

        // Leaving a player this one rested against releases it. That player becomes active again
        // once nothing rests on it, while Muted players stay inactive.
        if (tmp1.playerObstaclePointer != null)
        {
            if (tmp1.playerObstaclePointer.type != TileType.Muted)
            {
                --tmp1.playerObstaclePointer.timesUsed;
                if (tmp1.playerObstaclePointer.timesUsed == 0 )
                {
                    activePlayerTiles[tmp1.playerObstaclePointer.id] = true;
                }
                else if(tmp1.playerObstaclePointer.timesUsed < 0)
                {
                    throw new System.Exception("This should have never happened! Times used < 0!!!");
                }
            }
            tmp1.playerObstaclePointer = null;
        }

        tmp1.position = target.position;
        // The next move points away from the obstacle beside the target. Replayed in reverse, the
        // player moves toward that obstacle and stops on the target. Example: obstacle (4,3),
        // target (4,2) gives direction (0,-1).
        tmp1.direction = target.position - obstacleArea.position;

        tiles[tmp1.position.x][tmp1.position.y].ObstacleLayer = tmp1;

        if(tmp1.movablePointer != null)
        {
            GeneratorTile tmp2 = tmp1.movablePointer;
            ++tmp2.timesUsed;
            tiles[tmp2.position.x][tmp2.position.y].ObstacleLayer = null;
            // The coupled movable lands on the path tile just before the target, so it trails the
            // player. The player then releases it.
            tmp2.position = new Point2D(target.previous.position.x, target.previous.position.y);
            tiles[target.previous.position.x][target.previous.position.y].ObstacleLayer = tmp2;
            
            tmp1.movablePointer = null;
            tmp2.movablePointer = null;         // De-couple movables!
        }

        ClearOccupationMask(temporaryOccupationMask);
        // Every tile on the chain back to the start becomes permanently occupied, so later
        // obstacles never cut a route already used.
        MarkOccupationMask(occupationMask, target);

        // The player stopped against another player. That player is frozen until the mover leaves,
        // and it may become Muted.
        if (playerHitThisRoundID != -1 )     
        {
            GeneratorTile hitPlayer = null;
            
            for(int i = 0; i < playerTiles.Count; ++i)
            {
                if(playerTiles[i].id == playerHitThisRoundID)
                {
                    hitPlayer = playerTiles[i];  
                    activePlayerTiles[i] = false;
                }
            }            

            if(Random.value <= mutedProbability && mutedNumber > 0)
            {
                mutedNumber--;
                mutedProbability -= generalParameters.mutedProbabilityDrop;
                hitPlayer.type = TileType.Muted;
            }            
            playerTiles[playerIndex].playerObstaclePointer = hitPlayer;           
        }

        if (groundObstacleUsed)
        {
            for(int i = 0; i < lastGroundObstacle.Count; ++i)
            {
                lastGroundObstacle[i].timesUsed++;            // increase number of times used as a result of player movement
            }
        }
        // Reset so a later move does not freeze the same player again.
        playerHitThisRoundID = -1;

        GeneratorTile tmp5 = tiles[obstacleArea.position.x][obstacleArea.position.y].Peek();
        switch (tmp5.type)
        {
            case TileType.Movable:
                if (tmp5.movablePointer != null)
                {
                    throw new System.Exception("This should not have happened!");
                }
                // Player and movable are linked both ways, so the movable follows this player's
                // next move.
                tmp5.movablePointer = tmp1;
                tmp1.movablePointer = tmp5;
                break;
        }

        HintMoveData hintMoveData = new HintMoveData();
        // Player ids equal their indices, as assigned in InitializeStructuresAndVariables.
        // PrepareHints later replaces this with the output index.
        hintMoveData.tileID = playerIndex;
        hintMoveData.direction = target.direction;
        hintData.Add(hintMoveData);
    }

    private void MarkOccupationMask(bool[][] mask, List<PositionDirection> path)
    {
        for (int i = 0; i < path.Count; ++i)
        {
            PositionDirection tmp1 = path[i];
            do
            {
                mask[tmp1.position.x][tmp1.position.y] = true;
                tmp1 = tmp1.previous;
            } while (tmp1 != null);
        }
    }

    private void MarkOccupationMask(bool[][] mask, PositionDirection target)
    {
        PositionDirection tmp1 = target;
        do
        {
            mask[tmp1.position.x][tmp1.position.y] = true;
            tmp1 = tmp1.previous;
        } while (tmp1 != null);
    }

    private void ClearOccupationMask(bool[][] mask)
    {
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
        GeneratorTile tmp2 = null;

        for (int i = 0; i < tileTriples.Count; ++i)
        {
            for (int j = 0; j < 3; j += 2)
            {
                PositionDirection tmp1 = tileTriples[i][j];
                if(tmp1 != null)
                {
                    tmp2 = tiles[tmp1.position.x][tmp1.position.y].Peek();
                }
                else
                {
                    continue;
                }

                // A non-player tile beside the path consumes one skip while skips remain, and the
                // whole attempt ends with no result. LocateObstacleAndMovePlayer notices the
                // changed skip count and then creates no new obstacle either.
                if (tmp2 != null)           // If we do not find any tile at close range then we proceed to creation
                {
                    if (tmp2.type == TileType.Player)   // Path to the player was not empty, hence no skips to be had!
                    {
                        playerSkips[playerIndex] = 0;
                    }
                    else if (playerSkips[playerIndex] > 0)
                    {
                        --playerSkips[playerIndex];
                        return Point2D.minusOne;
                    }

                        switch (tmp2.type)
                    {
                        case TileType.Player:
                            if (tmp2.id != playerTiles[playerIndex].id)         // Can recollide itself...kind of! But automatically corrects to closest player
                            {
                                foundPlayers.Add(new Point2D(i, j));
                            }
                            break;
                        case TileType.Immovable:
                            foundImmovables.Add(new Point2D(i, j));
                            break;
                        case TileType.Tunnel:
                            // A tunnel blocks only when approached across its axis. The approach
                            // to a side tile is perpendicular to the path, so the tunnel counts as
                            // a blocker when its axis matches the path direction.
                            if (tmp2.parameters == tileTriples[i][1].direction || tmp2.parameters == tileTriples[i][1].direction.Opposite())
                            {
                                foundImmovables.Add(new Point2D(i, j));
                            }
                            break;
                        case TileType.Movable:
                            if (playerTiles[playerIndex].movablePointer != tmp2 && tmp2.movablePointer == null)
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
            int tmp1 = Random.Range(0, foundPlayers.Count);
            PositionDirection t1 = tileTriples[foundPlayers[tmp1].x][foundPlayers[tmp1].y];
            if (!recursive)
            {
                playerTouches++;
                playerHitThisRoundID = tiles[t1.position.x][t1.position.y].ObstacleLayer.id;
                tiles[t1.position.x][t1.position.y].ObstacleLayer.timesUsed++;
            }            
            return foundPlayers[tmp1];
        }
        else if (foundMovables.Count != 0)  // Even if the probability is not met, a movable creation will be initiated if such position exists
        {
            List<Point2D> viableMovables = new List<Point2D>(foundMovables.Count);
            List<Point2D> viableMovables2 = new List<Point2D>();
            // A movable is usable only if something beyond it would stop it. The recursive search
            // checks that single far tile, with recursive = true so no player touch is counted
            // there.
            for (int i = 0; i < foundMovables.Count; ++i)           // Need to check whether the opposite site can even be moved!
            {
                List<PositionDirection[]> tmpList = new List<PositionDirection[]>(1);
                PositionDirection[] tmpArray = new PositionDirection[3];
                tmpArray[1] = tileTriples[foundMovables[i].x][foundMovables[i].y];
                int targetX = tileTriples[foundMovables[i].x][foundMovables[i].y].position.x +
                    (tileTriples[foundMovables[i].x][foundMovables[i].y].position.x - tileTriples[foundMovables[i].x][1].position.x);
                int targetY = tileTriples[foundMovables[i].x][foundMovables[i].y].position.y +
                    (tileTriples[foundMovables[i].x][foundMovables[i].y].position.y - tileTriples[foundMovables[i].x][1].position.y);
                if (CheckIfOutOfBoundry(targetX, targetY))
                {
                    continue;
                }
                Point2D t2 = new Point2D(targetX, targetY);
                tmpArray[0] = new PositionDirection(t2, tmpArray[1].direction);
                tmpList.Add(tmpArray);
                if(SearchForBestObstacle(tmpList, playerIndex, true) != Point2D.minusOne)
                {
                    viableMovables.Add(foundMovables[i]);
                    viableMovables2.Add(t2);
                }
            }
            if (viableMovables.Count != 0)
            {
                
                int tmp1 = Random.Range(0, viableMovables.Count);
                // When the blocker behind the movable is a player, that player counts as touched
                // and hit.
                if( tiles[viableMovables2[tmp1].x][viableMovables2[tmp1].y].ObstacleLayer != null)
                {
                    if(tiles[viableMovables2[tmp1].x][viableMovables2[tmp1].y].ObstacleLayer.type == TileType.Player
                        || tiles[viableMovables2[tmp1].x][viableMovables2[tmp1].y].ObstacleLayer.type == TileType.Muted)
                    {
                        playerTouches++;
                        playerHitThisRoundID = tiles[viableMovables2[tmp1].x][viableMovables2[tmp1].y].ObstacleLayer.id;
                        tiles[viableMovables2[tmp1].x][viableMovables2[tmp1].y].ObstacleLayer.timesUsed++;
                    }
                }
                found = viableMovables[tmp1];
            }
        }
        else if (foundImmovables.Count != 0)
        {
            int tmp1 = Random.Range(0, foundImmovables.Count);                       
            found = foundImmovables[tmp1];
        }

        // Increment times used for found ground tiles. This is probably not the best place to do this, but there is no other so come with me if you want to live!
        if (found != Point2D.minusOne)
        {
            int x = tileTriples[found.x][found.y].position.x;
            int y = tileTriples[found.x][found.y].position.y;
            GeneratorTile tmp3 = tiles[x][y].Peek();
            tmp3.timesUsed++;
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
        List<PositionDirection[]> tileTriples = new List<PositionDirection[]>(path.Count);
        for (int i = 0; i < path.Count; ++i)
        {
            tileTriples.Add(AddAdjacent(path[i]));
        }

        return tileTriples;
    }

    /// <summary>
    /// Places at most one ground tile per step, only on path tiles not yet occupied, and lowers the
    /// chance each time.
    /// </summary>
    private bool CheckAndPlaceGroundLayerTile(List<PositionDirection> path)
    {
        if (Random.value <= groundLayerProbability)
        {
            List<PositionDirection> viableTiles = GetNotMaskedTiles(path);

            if (viableTiles.Count != 0)
            {
                TileType t1 = groundLayerRandomizer.GetRandom();
                if (t1 != TileType.Destructible)        // NOT SUPPORTED!
                {
                    PositionDirection selected = viableTiles[Random.Range(0, viableTiles.Count)];
                    GeneratorTile tile = new GeneratorTile();
                    switch (t1)
                    {
                        case TileType.Tunnel:
                            // A tunnel aligned with the path lets the player through.
                            tile.parameters = selected.direction;
                            break;
                        case TileType.Direction:
                            // It faces against the motion, which CalculateEmptyPath requires
                            // before following it.
                            tile.parameters = selected.direction.Opposite();
                            break;
                        case TileType.Teleport:
                            // Marking the entrance also keeps GetRandomEmptyLocations from
                            // choosing it as the exit. With notInLine set, the exit is never in
                            // the same row or column as the entrance.
                            occupationMask[selected.position.x][selected.position.y] = true;    // So that optimization does not come in the way.
                            Point2D[] freeLoc = GetRandomEmptyLocations(1, Point2D.zero, true, selected.position);
                            if (freeLoc != null)
                            {
                                GeneratorTile teleportExit = new GeneratorTile(TileType.Teleport, new Point2D(freeLoc[0].x, freeLoc[0].y), selected.position);
                                tiles[freeLoc[0].x][freeLoc[0].y].GroundLayer = teleportExit;
                                groundObstacles.Add(teleportExit);
                                occupationMask[freeLoc[0].x][freeLoc[0].y] = true;          // Needs to be done so that teleports are not placed first standing / last standing.
                                tile.parameters = freeLoc[0];
                            }
                            else
                            {
                                // No exit was found, so the entrance mark is undone and nothing is
                                // placed.
                                occupationMask[selected.position.x][selected.position.y] = false;
                                return false;
                            }                                                                
                            break;
                    }
                    tile.position = new Point2D(selected.position.x, selected.position.y);
                    tile.type = t1;
                    groundObstacles.Add(tile);

                    
                    // The probability drops only when a tile is actually placed.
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

    /// <summary>
    /// Slot 1 is the path tile itself; slots 0 and 2 are its two perpendicular neighbours. Example:
    /// tile (3,3) moving (1,0) gives (3,4) and (3,2). A neighbour outside the map leaves its slot
    /// null, and every caller skips null slots.
    /// </summary>
    private PositionDirection[] AddAdjacent(PositionDirection tile)
    {
        PositionDirection[] tmp1 = new PositionDirection[3];
        int newX = tile.position.x + tile.direction.y;
        int newY = tile.position.y + tile.direction.x;

        if (newX >= 0 && newX < mapSize.x && newY >= 0 && newY < mapSize.y)
        {
            tmp1[0] = new PositionDirection(new Point2D(newX, newY), tile.direction);
        }                    

        newX = tile.position.x - tile.direction.y;
        newY = tile.position.y - tile.direction.x;

        if (newX >= 0 && newX < mapSize.x && newY >= 0 && newY < mapSize.y)
        {
            tmp1[2] = new PositionDirection(new Point2D(newX, newY), tile.direction);
        }

        tmp1[1] = tile;

        return tmp1;
    }

    /// <summary>
    /// Transfers generated data into an easy to serialize/parse output format
    /// </summary>
    /// <returns></returns>
    private void PrepareTileData()
    {
        // CheckStartingPositions has already filled the output when the starting-position
        // validator is on. This guard stops Generate from appending tiles twice, reversing the
        // hints a second time, or rotating the map twice.
        if(outputTileData.Count != 0)
        {
            return;
        }

        int tmp1 = 0; 
        for (int i = 0; i < mapSize.x; ++i)
        {
            for (int j = 0; j < mapSize.y; ++j)
            {
                GeneratorTile tmp2 = tiles[i][j].GroundLayer;
                if (tmp2 != null)
                {
                    outputTileData.Add(new TileData(tmp2.type, tmp2.position, tmp2.parameters));
                    tmp1++;
                }

                tmp2 = tiles[i][j].ObstacleLayer;
                if (tmp2 != null)
                {
                    if(tmp2.type == TileType.Player || tmp2.type == TileType.Muted)
                    {
                        // Maps the generator player id to the index of that player's entry in
                        // outputTileData. Ground entries come first within each cell and are
                        // counted too.
                        generatorToHint.Add(tmp2.id, tmp1);
                        // A player resting on a Muted player gets one extra move. It is appended
                        // before PrepareHints reverses the list, so it ends up among the first
                        // hints.
                        if (tmp2.type == TileType.Player && tmp2.playerObstaclePointer != null && tmp2.playerObstaclePointer.type == TileType.Muted)
                        {
                            HintMoveData hintMoveData = new HintMoveData();
                            hintMoveData.tileID = tmp2.id;
                            hintMoveData.direction = tmp2.direction;
                            hintData.Add(hintMoveData);
                        }
                    }
                    outputTileData.Add(new TileData(tmp2.type, tmp2.position, tmp2.parameters));
                    tmp1++;
                }
            }
        }

        PrepareHints();
        CheckAndTurnMap();
    }

    /// <summary>
    /// Generator moves run from the solved state outward, since players start on their goals.
    /// Reversing the order and flipping each direction turns them into the solving sequence.
    /// Example: generator moves [A right, B up] become hints [B down, A left].
    /// </summary>
    private void PrepareHints()
    {
        List<HintMoveData> tmp1 = new List<HintMoveData>();

        foreach(var el in hintData)
        {
            HintMoveData tmp2 = new HintMoveData();
            tmp2.direction = el.direction.Opposite();
            // Throws when a hinted player has no entry in outputTileData.
            if(!generatorToHint.TryGetValue(el.tileID, out tmp2.tileID))
            {
                throw new System.Exception("Player ids mismatch!");
            }
            tmp1.Add(tmp2);
        }
        tmp1.Reverse();
        hintData = tmp1;
    }

    /// <summary>
    /// Moves the map to the origin and turns it when it is wider than it is tall.
    /// </summary>
    private void CheckAndTurnMap()
    {
        // Bounds come from the placed tiles, not from mapSize, so empty border rows and columns
        // are trimmed.
        Point2D borderX = new Point2D(int.MaxValue, int.MinValue);
        Point2D borderY = new Point2D(int.MaxValue, int.MinValue);
        int tmp1, tmp2, t1, t2;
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
        
        int xSize = borderX.y - borderX.x + 1;
        int ySize = borderY.y - borderY.x + 1;    
            
        foreach(TileData el in outputTileData)
        {
            el.position.x -= borderX.x;
            el.position.y -= borderY.x;

            // The teleport data holds its partner's position, so it moves with the tiles.
            if(el.tileType == TileType.Teleport)
            {
                el.additionalData.x -= borderX.x;
                el.additionalData.y -= borderY.x;
            }
        }

        // A 90-degree turn maps (x, y) to (y, xSize - 1 - x). Example with xSize 5: (4,1) becomes
        // (1,0). Direction vectors (dx, dy) become (dy, -dx), so hints turn with the map.
        if (xSize > ySize)
        {
            foreach(TileData el in outputTileData)
            {
                tmp1 = el.position.x;
                tmp2 = el.position.y;

                el.position.x = tmp2;
                el.position.y = xSize - 1 - tmp1;

                if(el.tileType == TileType.Direction || el.tileType == TileType.Tunnel)
                {
                    tmp1 = el.additionalData.x;
                    tmp2 = el.additionalData.y;

                    el.additionalData.x = tmp2;
                    el.additionalData.y = -tmp1;
                }
                else if(el.tileType == TileType.Teleport)
                {
                    // The teleport data holds a position, so it gets the same rotation formula as
                    // tile positions.
                    tmp1 = el.additionalData.x;
                    tmp2 = el.additionalData.y;

                    el.additionalData.x = tmp2;
                    el.additionalData.y = xSize - 1 - tmp1;                    
                }               
            }

            foreach(HintMoveData el in hintData)
            {
                t1 = el.direction.x;
                t2 = el.direction.y;

                el.direction.x = t2;
                el.direction.y = -t1;
            }
        }
    }
}
