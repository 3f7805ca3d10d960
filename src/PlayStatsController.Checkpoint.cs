/*
 * Adds checkpoint costs, a last checkpoint value starting at -1, and a daily-coins-doubled flag to
 * PlayStatsController.
 */
using UnityEngine;

public partial class PlayStatsController : MonoBehaviour {
  public int costForCheckpointExtraBig = 10;
  public int costForCheckpointExtraSmall = 5;

  [HideInInspector]
  public int lastCheckpointValue = -1;
  [HideInInspector]
  public bool dailyCoinsDoubled = false;

  // Use this for initialization
  void Awake () {
	}
}
