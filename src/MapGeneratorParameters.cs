/*
 * ScriptableObject asset of tuning values for procedural map generation: size and step ranges, a
 * trial limit, validator switches, player and objective ranges, and per-element caps with
 * probability or priority values and their drops. Warning 0649 (field never assigned) is silenced
 * because the values come from the serialized asset.
 */
#pragma warning disable 0649

using UnityEngine;

public class MapGeneratorParameters : ScriptableObject
{
	public byte id;

	public int minXSize;
	public int maxXSize;
	public int minYSize;
	public int maxYSize;
	public int minStepNumber;
	public int maxStepNumber;
	/// <summary>
	/// Number of seeds MapGeneratorContainer's search tries before throwing, starting two above the
	/// last seed. For example, 3 tries lastSeed+2, +3 and +4.
	/// </summary>
	public int maxTrials;

	public bool minStepValidator;
	public bool startingPositionValidator;
	public bool minPlayerTouchesValidator;

	public int minPlayer;
	public int maxPlayer;
	public int minPlayerMoves;
	public int maxPlayerMoves;
	public int maxPlayerSkips;
	public int minPlayerTouches;

	public int minObjective;
	public int maxObjective;
	public int objectiveXOffset;
	public int objectiveYOffset;

	public int maxMuted;
	public float mutedProbability;
	public float mutedProbabilityDrop;

	public int maxMovable;
	public float movableProbability;
	public float movablePropabilityDrop;

	public int maxImmovable;
	public float immovablePriority;
	public float immovableProbabilityDrop;

	public int maxDestructible;
	public float destructiblePriority;
	public float destructibleProbabilityDrop;

	public int maxTunnelObstacle;
	public float tunnelObstaclePriority;
	public float tunnelObstacleProbabilityDrop;

	public float groundLayerProbability;
	public float groundLayerProbabilityDrop;

    public int maxTeleport;
    public float teleportPriority;
    public float teleportProbabilityDrop;

    public int maxDirection;
    public float directionPriority;
    public float directionProbabilityDrop;

	public int maxTunnelGround;
	public float tunnelGroundPriority;
	public float tunnelGroundProbabilityDrop;

	public float removeUnusedProbability;
}
