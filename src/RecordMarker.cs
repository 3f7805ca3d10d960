/*
 * Marks the tile of the player's best reach in a lane (Level.recordMarkerPrefab); it has no
 * behaviour of its own.
 */
using UnityEngine;

public class RecordMarker : MonoBehaviour
{
}
