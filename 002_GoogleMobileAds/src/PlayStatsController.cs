using UnityEngine;

public class PlayStatsController : MonoBehaviour {
  public int costForCheckpointExtraBig = 10;
  public int costForCheckpointExtraSmall = 5;

  [HideInInspector]
  public int lastCheckpointValue = -1;
  [HideInInspector]
  public PlayStats lastCheckpoint;
  [HideInInspector]
  public bool dailyCoinsDoubled = false;

  public void Init(PlayStats checkpoint) {
    if (GameController.Instance.IsDailyChallenge) {
      var progr = SaveManager.Instance.GetDailyChallengeProgress();
      if (progr.comboStarted && progr.currentCombo == CoinDoubledCombo.ID
          && !progr.coinMultiplierDepleted && SaveManager.Instance.HasUpgrade(UpgradeID.CoinsMultiplier)) {
        dailyCoinsDoubled = true;
      }
    }
    if (checkpoint != null) {
      playStats = new PlayStats(checkpoint);
    } else {
      playStats = new PlayStats();
    }

    if (playStats.lastCheckpointPosition != null) {
      lastCheckpointValue = playStats.coinsCollected.Count + playStats.pointsCollected.Count;
    }

    GameController.Instance.onPickup += OnPickup;
    GameController.Instance.onCheckpoint += OnCheckpoint;
  }

  public PlayStats playStats;

  // Use this for initialization
  void Awake () {
	}

  // Update is called once per frame
  void Update () {
    playStats.progress = GameController.Instance.beatController.Timeline.progress;
	}

  public void OnPickup(TileData tileData) {
    if (tileData.pickupData.type == PickupType.Point) {
      playStats.pointsCollected.AddLast(tileData.position);
    } else if (tileData.pickupData.type == PickupType.Coin) {
      playStats.coinsCollected.AddLast(tileData.position);
    }
  }

  public void OnCheckpoint(TileData tileData) {
    playStats.lastCheckpointPosition = tileData.position;
    playStats.lastCheckpointValue = playStats.coinsCollected.Count + playStats.pointsCollected.Count;
  }

  public void SaveCheckpoint(Position pos) {
    lastCheckpoint = new PlayStats(playStats);
  }

  public bool IsCheckpointAvaible() {
    if (lastCheckpoint == null) {
      return false;
    }
    return  SaveManager.Instance.GetCoinCount() >= costForCheckpointExtraBig;
  }
}
