/*
 * Spawns a floating number above each collected Point pickup. It does nothing until Initialize
 * subscribes it to GameController's pickup event.
 */
using UnityEngine;
using System.Collections;

public class FloatingNumberController : MonoBehaviour {

	public FloatingNumber floatingNumberPrefab;


	public void Initialize()
	{
		GameController.Instance.onPickup += OnPickup;
	}

    private void OnPickup(TileData tileData)
    {
        StartCoroutine(OnPickupCoroutine(tileData));
    }

	private IEnumerator OnPickupCoroutine(TileData tileData) 
	{
		// The stats are read two frames after the pickup event, not during it.
		yield return null;
		yield return null;
		if (tileData.pickupData.type == PickupType.Point) {
			// The number shown is the collected-points count at this moment, not a fixed amount
			// for this pickup.
			int points = GameController.Instance.PlayStats.NumberOfPointsCollected;
			Tile tile = GameController.Instance.levelController.level.GetTile(tileData.position);
			SpawnFloatingNumber(tile.transform.position, points);
		}
	}

	private void SpawnFloatingNumber(Vector3 position, int points)
	{
		float offset_x = position.x + ConfigDatabase.Instance.levelConfig.tileWidth / 2.0f;
		float offset_y = position.y + ConfigDatabase.Instance.levelConfig.tileHeight / 2.0f;
		FloatingNumber floatingNumber = Instantiate(floatingNumberPrefab);
		floatingNumber.transform.SetParent(this.transform);
		floatingNumber.transform.localPosition = new Vector3(offset_x, offset_y, 0.0f);
		floatingNumber.transform.localScale = Vector3.one;
		Color color = Database.Instance.GetColor(ColorType.FloatingNumberNormal);
		// Uses the star colour only when the value equals the easy, medium or hard point setting
		// (10, 30 or 50 by default). Any other value uses the normal colour.
		if (points == ConfigDatabase.Instance.pointsConfig.easyPoints || points == ConfigDatabase.Instance.pointsConfig.mediumPoints || points == ConfigDatabase.Instance.pointsConfig.hardPoints)
		{
			color = Database.Instance.GetColor(ColorType.FloatingNumberStar);
		}
		floatingNumber.Initialize(points, color);
		// Each copy removes itself, so nothing else needs to track it.
		Destroy(floatingNumber.gameObject, 1.5f);
	}
}
