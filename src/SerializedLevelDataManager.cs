/*
 * Converts levels between the in-memory LevelData grid and the compact SerializedLevelData form,
 * then to and from compressed JSON through FullSerializer and FileManager. Saving and loading both
 * walk the grid with x outer and y inner, so a cell's flat index is x * height + y. The tile
 * string and the pickup offsets both depend on that shared order. ConvertTilesToLevelData builds a
 * LevelData from scene tiles, and the Level overload of SaveLevelData uses it before saving.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using ALLETOR;

public class SerializedLevelDataManager
{
    /// <summary>
    /// One serializer instance serves every save and load made through this manager.
    /// </summary>
    private fsSerializer serializer;

    public SerializedLevelDataManager()
    {
        this.serializer = new fsSerializer();
    }

    public bool SaveLevelData(string fileName, Level level, Dictionary<Position, int> checkpointValues, bool overrideOldSave = true, bool createBackup = false, FileManager.DirectoryType directoryType = FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType fileType = FileManager.FileType.Level)
    {
        // Builds a LevelData from the level's scene tiles, then saves it through the other
        // overload.
        return SaveLevelData(fileName, ConvertTilesToLevelData(level.GetTiles(), checkpointValues), overrideOldSave, createBackup, directoryType, fileType);
    }

    public bool SaveLevelData(string fileName, LevelData levelData, bool overrideOldSave = true, bool createBackup = false, FileManager.DirectoryType directoryType = FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType fileType = FileManager.FileType.Level)
    {
        SerializedLevelData serializedLevelData = new SerializedLevelData();
        // pickupIndex counts every cell in traversal order. previousPickupIndex stays at -1 until
        // the first pickup, so the first entry is an absolute index and later entries are
        // differences.
        int pickupIndex = 0;
        int previousPickupIndex = -1;

        serializedLevelData.property.width = levelData.tiles.GetLength(0);
        serializedLevelData.property.height = levelData.tiles.GetLength(1);
        for (int x = 0; x < levelData.tiles.GetLength(0); x++)
		{
            for (int y = 0; y < levelData.tiles.GetLength(1); y++)
			{
                int tileType = (int)levelData.tiles[x, y].type;
                // The "00" format pads to two digits, so type 5 is written as "05". The loader
                // reads exactly two characters per cell, so this layout holds for type values 0 to
                // 99.
                serializedLevelData.tiles += string.Format("{0:00}", tileType);

                // save pickup
                PickupData pickupData = null;
                if ((pickupData = levelData.tiles[x, y].pickupData) != null)
                {
                    int pickupRel = pickupIndex;
                    if (previousPickupIndex > -1)
                    {
                        // For example, pickups at flat cells 3 and 7 are written as
                        // "3:type,4:type,".
                        pickupRel = pickupIndex - previousPickupIndex;
                    }
                    serializedLevelData.pickups += System.Convert.ToString(pickupRel) + ":" + System.Convert.ToString((int)pickupData.type) + ",";
                    previousPickupIndex = pickupIndex;
                }

                pickupIndex++;
            }
		}
        // The checkpoint dictionary is passed through as the same reference.
        serializedLevelData.checkpointValues = levelData.checkpointValues;

        string content = Serialize(serializedLevelData);
        return FileManager.Save(fileName, content, directoryType, fileType, overrideOldSave, createBackup);
    }

    public LevelData LoadLevelData(string fileName, FileManager.DirectoryType directoryType = FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType fileType = FileManager.FileType.Level)
    {
        LevelData levelData = new LevelData();

        string content = FileManager.Load(fileName, directoryType, fileType);
        SerializedLevelData serializedLevelData = Deserialize(content);
        // No such file: a failed load is null, as TerrainEditorPanelController.Load expects.
        if (serializedLevelData == null) return null;
        // The grid is sized from the stored width and height before any tile is parsed.
        levelData.tiles = new TileData[serializedLevelData.property.width, serializedLevelData.property.height];

        // The trailing comma produces a final empty entry, which the length check below skips.
        string[] pickups = serializedLevelData.pickups.Split(',');
        var pickupDict = new Dictionary<int, PickupType>();
        int lastPickupPosition = 0;
        for (int p = 0; p < pickups.Length; p++)
        {
            if (pickups[p] != null)
            {
                var pickupData = pickups[p].Split(':');
                if(pickupData.Length < 2)
                    continue;

				// A running sum turns the offsets back into flat indices. For example, "3" then
				// "4" give 3 and then 7.
				lastPickupPosition += System.Convert.ToInt32(pickupData[0]);
                PickupType type = (PickupType)System.Convert.ToInt32(pickupData[1]);
                pickupDict.Add(lastPickupPosition, type);
            }
        }

        int counter = 0;
        int pickupCounter = 0;
        for (int x = 0; x < levelData.tiles.GetLength(0); x++)
        {
            for (int y = 0; y < levelData.tiles.GetLength(1); y++)
            {
                try
                {
                    // create tiles out of serialized elements (each tile is represented by two chars)
                    int type = System.Convert.ToInt32(serializedLevelData.tiles[counter].ToString() + serializedLevelData.tiles[counter + 1].ToString());
                    levelData.tiles[x,y] = new TileData(x, y, (TileType)type, false);

                    // add pickups to tooltiles
                    PickupType pickupType;
                    // pickupCounter follows the same traversal order as pickupIndex did when
                    // saving, so it matches the keys in pickupDict.
                    if (pickupDict.TryGetValue(pickupCounter, out pickupType))
                    {
                        levelData.tiles[x, y].pickupData = new PickupData(pickupType);
                    }
                }
                catch(Exception ex)
                {
                    Logger.LogException(ex);
                }
                // The counters advance outside the try, so a cell that fails to parse is logged
                // and keeps its default value while later cells stay aligned.
                counter += 2;
                pickupCounter++;
            }
        }
        levelData.checkpointValues = serializedLevelData.checkpointValues;
        return levelData;
    }

    private string Serialize(SerializedLevelData serializedLevelData)
    {
        Logger.Log("Serialize: " + serializedLevelData);
        fsData data;
        // Errors and warnings are only asserted when DebugMode.IsDebug is set.
        fsResult result = this.serializer.TrySerialize<SerializedLevelData>(serializedLevelData, out data);
        if (DebugMode.IsDebug)
        {
            result.AssertSuccessWithoutWarnings();
        }

        // Printed as compressed JSON, without whitespace.
        return fsJsonPrinter.CompressedJson(data);
    }

    private SerializedLevelData Deserialize(string content)
    {
        fsData data;
        // The text is parsed into fsData first, and then converted into the typed object.
        fsResult result = fsJsonParser.Parse(content, out data);
        if (DebugMode.IsDebug)
        {
            result.AssertSuccessWithoutWarnings();
        }

        SerializedLevelData deserialized = null;
        // Starts from a null reference and returns whatever the serializer assigns to it.
        result = this.serializer.TryDeserialize<SerializedLevelData>(data, ref deserialized);
        if (DebugMode.IsDebug)
        {
            result.AssertSuccessWithoutWarnings();
        }

        return deserialized;
    }

    public LevelData ConvertTilesToLevelData(List<Tile> tiles, Dictionary<Position, int> checkpointValues)
    {
        LevelData levelData = new LevelData();

        // Both maxima start at 0, so even an empty tile list yields a 1 x 1 grid.
        int lastIndex = 0;
        int lastHeight = 0;
        foreach (Tile tile in tiles)
        {
            // find max width
            if (tile.data.position.index > lastIndex)
            {
                lastIndex = tile.data.position.index;
            }

            // find max height
            if (tile.data.position.height > lastHeight)
            {
                lastHeight = tile.data.position.height;
            }
        }

        // Sized one past the largest coordinates. For example, a largest index of 9 and height of
        // 4 give a 10 x 5 grid.
        levelData.tiles = new TileData[lastIndex + 1, lastHeight + 1];

        // first reset all tiles bec. they are empty by default
        for (int x = 0; x < levelData.tiles.GetLength(0); x++)
        {
            for (int y = 0; y < levelData.tiles.GetLength(1); y++)
            {
                // Every cell is preset to Empty, so cells that no tile covers come out Empty.
                levelData.tiles[x, y] = new TileData(x, y, TileType.Empty, false);
            }
        }
        // fill tiles:
        foreach (Tile tile in tiles)
        {
            int index = tile.data.position.index;
            int height = tile.data.position.height;
            // When two tiles share a position, the later one in the list overwrites the earlier.
            // The pickupData reference is shared with the scene tile's data.
            levelData.tiles[index, height] = new TileData(index, height, tile.data.type, false);
            levelData.tiles[index, height].pickupData = tile.data.pickupData;
        }

        levelData.checkpointValues = checkpointValues;
        return levelData;
    }
}
