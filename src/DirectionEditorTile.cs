/*
 * Editor tile that stores an arrow direction in its level data and shows the matching sprite,
 * refreshed every frame even in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DirectionEditorTile : EditorTile
{
    [SerializeField]
    private Direction direction;

	[Space]
	[SerializeField]
	Sprite up;

	[SerializeField]
	Sprite down;

	[SerializeField]
	Sprite left;

	[SerializeField]
	Sprite right;

	public override TileData GenerateData()
	{
		var data = base.GenerateData();
		// The direction travels as a Point2D, and InputData converts it back.
		data.additionalData = Point2D.FromDirection(this.direction);
		return data;
	}

	public override void InputData(Point2D data)
	{
		this.direction = data.ToDirection();
	}

	void Update()
	{
		SetDirection(direction);
	}

	public void SetDirection( Direction direction )
	{
		// Only sets the sprite; Update reapplies the stored field each frame.
		SpriteRenderer iconRenderer = GetComponentInChildren<SpriteRenderer>();
		switch (direction)
		{
			case Direction.Up:
				iconRenderer.sprite = up;
				break;
			case Direction.Down:
				iconRenderer.sprite = down;
				break;
			case Direction.Left:
				iconRenderer.sprite = left;
				break;
			case Direction.Right:
				iconRenderer.sprite = right;
				break;
			default:
				break;
		}
	}
}
