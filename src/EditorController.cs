/*
 * Builds levels from the EditorTile objects in the scene and manages them as assets. Awake turns
 * those tiles into a verified LevelObject. Start runs after the map editor context has filled the
 * injected properties, then hands the level to CurrentGameplayInfo and dispatches the signal that
 * plays it. The editor methods gather TileData from the scene to save, rotate or reload it, and
 * LoadTiles recreates scene tiles from TileData, so rotation works as gather, transform, Clear,
 * reload.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using strange.extensions.context.impl;

public class EditorController : Singleton<EditorController>
{
	public const string LEVEL_DIR = "Assets/Resources/CustomLevels/";

	public GameObject[] tilePrefabs;

	[HideInInspector]
	public string levelName;

	[HideInInspector]
	public LevelObject levelObject;

	[Inject]
	public LoadEditorGameplaySignal loadGameplaySignal { get; set; }

	[Inject]
	public CurrentGameplayInfo gameplayInfo { get; set; }

	private LevelObject level;
	
	private void Awake()
	{
		level = LevelSerializer.Serialize(GatherTileData());
		LevelConsistencyVeryfier.Verify(level);
	}

	private void Start()
	{
		gameplayInfo.editorLevelObject = level;
		loadGameplaySignal.Dispatch();
	}

	private List<TileData> GatherTileData()
	{
		List<TileData> tileDataList = new List<TileData>();
		var editorTiles = GameObject.FindObjectsOfType<EditorTile>();
		foreach (var editorTile in editorTiles)
			tileDataList.Add(editorTile.GenerateData());
		return tileDataList;
	}

	public void SaveMap()
	{
		// CREATE
		if (levelObject == null)
			levelObject = CreateAndSaveLevelObject(levelName, GatherTileData());
		// EDIT
		else
		{
			// A changed name makes a new asset instead of renaming the loaded one.
			if (levelObject.name != levelName)
				levelObject = CreateAndSaveLevelObject(levelName, GatherTileData());
			else
			{
				levelObject.tileData = GatherTileData();
				LevelConsistencyVeryfier.Verify(levelObject);
			}
		}
	}

	public void RotateMap()
	{
		var tileData = GatherTileData();

		//ROTATE
		Point2D columnRange = new Point2D(int.MaxValue, int.MinValue);
		Point2D rowRange = new Point2D(int.MaxValue, int.MinValue);
		foreach (var tile in tileData)
		{
			if (tile.position.x < columnRange.x)
				columnRange.x = tile.position.x;
			if (tile.position.x > columnRange.y)
				columnRange.y = tile.position.x;
			if (tile.position.y < rowRange.x)
				rowRange.x = tile.position.y;
			if (tile.position.y > rowRange.y)
				rowRange.y = tile.position.y;
		}

		int sizeofrow = columnRange.y - columnRange.x + 1;

		// Shifts the bounding box so its lower left corner sits at the origin.
		foreach (var tile in tileData)
		{
			tile.position.x -= columnRange.x;
			tile.position.y -= rowRange.x;

			// A teleport's data holds its partner's position, so it shifts with the tiles.
			if (tile.tileType == TileType.Teleport)
			{
				tile.additionalData.x -= columnRange.x;
				tile.additionalData.y -= rowRange.x;
			}
		}

		// Quarter turn, clockwise with y up: (x, y) becomes (y, sizeofrow - 1 - x). With width 3,
		// (0, 0) maps to (0, 2) and (2, 0) maps to (0, 0).
		foreach (var tile in tileData)
		{
			int tmp;
			tmp = tile.position.x;
			tile.position.x = tile.position.y;
			tile.position.y = sizeofrow - 1 - tmp;

			// Direction vectors turn the same way but without the offset, so (0, 1) becomes (1,
			// 0).
			if (tile.tileType == TileType.Direction || tile.tileType == TileType.Tunnel)
			{
				tmp = tile.additionalData.x;
				tile.additionalData.x = tile.additionalData.y;
				tile.additionalData.y = -tmp;
			}
			else if (tile.tileType == TileType.Teleport)
			{
				tmp = tile.additionalData.x;
				tile.additionalData.x = tile.additionalData.y;
				tile.additionalData.y = sizeofrow - 1 - tmp;
			}
		}

		Clear();
		LoadTiles(tileData);

	}

	private LevelObject CreateAndSaveLevelObject(string name, List<TileData> tileDataList)
	{
		LevelObject levelObject = LevelSerializer.Serialize(tileDataList);
		LevelConsistencyVeryfier.Verify(levelObject);

		// An empty name falls back to a timestamp of the form yyMMdd-HHmm.
		if (name == string.Empty)
			name = string.Format("{0:yyMMdd-HHmm}", DateTime.Now);
		levelObject.levelName = name;
		name = LEVEL_DIR + name + ".asset";
		UnityEditor.AssetDatabase.CreateAsset(levelObject, name);
		return levelObject;
	}

	public void Clear(bool nullFields = false)
	{
		var editorTiles = GameObject.FindObjectsOfType<EditorTile>();
		// DestroyImmediate works in edit mode, where Destroy is not allowed.
		foreach (var editorTile in editorTiles)
			DestroyImmediate(editorTile.gameObject);
		if (nullFields)
		{
			levelObject = null;
			levelName = string.Empty;
		}
	}

	public void LoadMap()
	{
		if (levelObject == null)
			throw new Exception("No file specified!");

		// Copying the stored name lets a later SaveMap update this asset in place when it matches
		// the asset's name.
		levelName = levelObject.levelName;
		Clear();
		LoadTiles(levelObject.tileData);
	}

	public void LoadTiles(List<TileData> tileData)
	{
		foreach (var tile in tileData)
		{
			// The first prefab with a matching TileType is used, and tiles with no match are
			// skipped.
			for (int i = 0; i < tilePrefabs.Length; i++)
			{
				var editorTile = tilePrefabs[i].GetComponent<EditorTile>();
				if (tile.tileType == editorTile.TileType)
				{
					var placed = Instantiate(tilePrefabs[i], new Vector3(tile.position.x, tile.position.y, 0f), Quaternion.identity);
					placed.GetComponent<EditorTile>().InputData(tile.additionalData);
					break;
				}
			}
		}
	}
}
