/*
 * The on-disk form of a level: grid width and height, a tiles string with two digits per cell, a
 * pickups string of "offset:type," entries, and checkpoint values stored under key "cv". New
 * instances start with empty strings and an empty property block.
 */
using System.Collections.Generic;
using FullSerializer;

[fsObject("1")]
public class SerializedLevelData
{
    [fsObject]
    public class LevelDataProperty
    {
        public int width;

        public int height;

        public int checksum;
    }

    public LevelDataProperty property;

    public string tiles;
    public string pickups;

    [fsProperty("cv")]
    public Dictionary<Position, int> checkpointValues = new Dictionary<Position, int>();

    public SerializedLevelData()
    {
        this.property = new LevelDataProperty();
        this.tiles = string.Empty;
        this.pickups = string.Empty;
    }
}
