/*
 * Maps a tile's integer height to a difficulty band and a tile colour, with each band spanning
 * tilesInOneLane consecutive heights, and snaps a height down to the start of its band. The
 * LevelConfig overloads read tilesInOneLane from the config and delegate to the int versions.
 * GetColorForLaneType gives the same colour for a LaneType that the height mapping gives for that
 * band.
 */
using UnityEngine;

public class LaneCalculator {
    public static ColorType GetColorForHeight(int height, ConfigDatabase.LevelConfig config) {
        return GetColorForHeight(height, config.tilesInOneLane);
    }

    /// <summary>
    /// With tilesInOneLane 5, heights 0–4 are Easy, 5–9 Medium, 10–14 Hard, and 15 and above Bonus;
    /// negative heights fall into Easy.
    /// </summary>
    public static ColorType GetColorForHeight(int height, int tilesInOneLane) {
        ColorType result = ColorType.TileEasy;
        if(height < tilesInOneLane) {
            result = ColorType.TileEasy;
        }
        else if(height >= tilesInOneLane && height < tilesInOneLane*2) {
            result = ColorType.TileMedium;
        }
        else if(height >= tilesInOneLane*2 && height < tilesInOneLane*3) {
            result = ColorType.TileHard;
        }
        else {
            result = ColorType.TileBonus;
        }
        
        return result;
    }

    public static ColorType GetColorForLaneType(LaneType laneType) {
        ColorType color;
        switch(laneType) {
        case LaneType.Easy:
            color = ColorType.TileEasy;
            break;
        case LaneType.Medium:
            color = ColorType.TileMedium;
            break;
        case LaneType.Hard:
            color = ColorType.TileHard;
            break;
        case LaneType.Bonus:
            color = ColorType.TileBonus;
            break;
        // Any LaneType value outside the four named ones is coloured as Easy.
        default:
            color = ColorType.TileEasy;
            break;
        }
        return color;
    }

    public static LaneType GetDifficultyForHeight(int height, ConfigDatabase.LevelConfig config) {
        return GetDifficultyForHeight(height, config.tilesInOneLane);
    }

    /// <summary>
    /// Uses the same thresholds as GetColorForHeight, so a height's colour and difficulty always
    /// describe the same band.
    /// </summary>
    public static LaneType GetDifficultyForHeight(int height, int tilesInOneLane) {
        LaneType result = LaneType.Easy;
        if(height < tilesInOneLane) {
            result = LaneType.Easy;
        }
        else if(height >= tilesInOneLane && height < tilesInOneLane*2) {
            result = LaneType.Medium;
        }
        else if(height >= tilesInOneLane*2 && height < tilesInOneLane*3) {
            result = LaneType.Hard;
        }
        else {
            result = LaneType.Bonus;
        }
        
        return result;
    }

    public static int GetLaneHeightForTileHeight(int tileHeight, ConfigDatabase.LevelConfig levelConfig) {
        int tilesInOneLane = levelConfig.tilesInOneLane;
        // Integer division truncates, so height 7 with 5 tiles per lane gives lane 1 and returns
        // 5; a tilesInOneLane of zero throws DivideByZeroException.
        int lane = tileHeight/tilesInOneLane;

        return lane*tilesInOneLane;
    }
}
