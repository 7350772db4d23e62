/*
 * Base scene tile that reports its type and grid cell; subclasses add their extra data.
 */
using UnityEngine;

public class EditorTile : MonoBehaviour
{
    [SerializeField]
    private TileType tileType;
    public TileType TileType { get { return tileType; } }

    public virtual TileData GenerateData()
	{
		// Mathf.Round rounds halves to even, so 2.5 gives 2.
		Point2D position = new Point2D((int)Mathf.Round(transform.position.x), (int)Mathf.Round(transform.position.y));
		TileData data = new TileData(tileType, position);
		return data;
	}

	public virtual void InputData(Point2D data)
	{

	}
}
