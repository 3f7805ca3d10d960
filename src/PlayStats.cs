/*
 * Holds the tallies for one play: a progress value, ordered lists of positions where points and
 * coins were collected, the last checkpoint and a coins-doubled flag; the copy constructor
 * snapshots another instance and the two count properties read the list sizes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayStats {
  public float progress;
  public LinkedList<Position> pointsCollected = new LinkedList<Position>();
  public LinkedList<Position> coinsCollected = new LinkedList<Position>();
  public Position? lastCheckpointPosition = null;
  /// <summary>
  /// A fresh instance starts at -1, paired with a null checkpoint position.
  /// </summary>
  public int lastCheckpointValue = -1;
  public bool dailyCoinsDoubled = false;

  public PlayStats() {
    progress = 0;
    pointsCollected = new LinkedList<Position>();
    coinsCollected = new LinkedList<Position>();
    lastCheckpointPosition = null;
    lastCheckpointValue = -1;
    dailyCoinsDoubled = false;
  }

  /// <summary>
  /// Builds new lists and appends each element in order, so adding or removing entries on either
  /// instance leaves the other's lists unchanged.
  /// </summary>
  public PlayStats(PlayStats other) {
    progress = other.progress;
    pointsCollected = new LinkedList<Position>();
    foreach (var o in other.pointsCollected) {
      pointsCollected.AddLast(o);
    }
    coinsCollected = new LinkedList<Position>();
    foreach (var o in other.coinsCollected) {
      coinsCollected.AddLast(o);
    }
    lastCheckpointPosition = other.lastCheckpointPosition;
    lastCheckpointValue = other.lastCheckpointValue;
    dailyCoinsDoubled = other.dailyCoinsDoubled;
  }

  /// <summary>
  /// Counts list entries, so a position added twice counts twice.
  /// </summary>
  public int NumberOfPointsCollected {
    get {
      return pointsCollected.Count;
    }
  }

  public int NumberOfCoinsCollected {
    get {
      return coinsCollected.Count;
    }
  }
}
