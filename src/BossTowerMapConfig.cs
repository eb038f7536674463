/*
 * Fixed settings for the tower map: grid and square sizes in pixels, the background root name,
 * PlayerPrefs key prefixes and separator, the map origin, and the index state for an interacted
 * square.
 */
using UnityEngine;

public class BossTowerMapConfig
{
    /// <summary>
    /// BossTowerMap takes its grid size from the map data instead.
    /// </summary>
    public const int row = 5;
    public const int column = 8;
    public const float width = 100;
    public const float height = 100;
    public const int pixelsToUnits = 100;

    public const string rootName = "BossTowerMap";
    public const string backgroundName = "Background";

    public const string PLAYERPREFS_LEVEL = "BOSSTOWERMAP_LEVEL";
    public const string PLAYERPREFS_RECORD = "BOSSTOWERMAP_RECORD";
    public const string PLAYERPREFS_SEPARATOR = "|";

    public static Vector3 mapStartPos = Vector3.zero;
    public static Vector3 cellSize = new Vector3(100, 100, 0);

    // index state
    public const int INTERACTED_STATE = 1;

    public const int towerId = 1;

    public const int EnduranceRecoveryDefaultSpeed = 1;
}
