/*
 * Shows level progress as a percentage in daily challenges only: once the game initializes it
 * subscribes to tile jumps and game end, and each jump shows the tile's index over the level's
 * tile count.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundPercent : MonoBehaviour 
{
	public Text text;
	private int levelLenght = 100;
		
	void Start()
	{
		GameController.Instance.onInitialized += OnGameInitialized;
	}

	void OnGameInitialized()
	{
		text.gameObject.SetActive(GameController.Instance.IsDailyChallenge);
		if(GameController.Instance.IsDailyChallenge)
		{
			GameController.Instance.levelController.onJumpedOnTile += OnJumpedOnTile;
			GameController.Instance.onGameEnded += OnGameEnded;
			levelLenght = GameController.Instance.levelController.level.data.tiles.GetLength(0);
			RefreshProgress(0);
		}
	}

	void OnGameEnded(bool success)
	{
		if(success)
		{
			// Written directly because the last jumped tile's index can round below 100 percent.
			text.text = "100%";
		}
	}

	void OnJumpedOnTile(Tile tile)
	{
		RefreshProgress(tile.data.position.index);
	}

	void RefreshProgress(int tileIndex)
	{
		// Example: index 37 in a level of 150 tiles gives 24.67, which rounds to 25%.
		int percent = Mathf.RoundToInt(((float) tileIndex / (float) levelLenght) * 100);
		text.text = percent.ToString() + "%";
	}
}
