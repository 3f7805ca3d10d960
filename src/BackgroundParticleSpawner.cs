/*
 * Spawns one particle prefab as a child at a fixed local position and scale, but only when the
 * current quality setting enables background particles.
 */
using UnityEngine;

public class BackgroundParticleSpawner : MonoBehaviour
{
	public GameObject prefabToInstantiate;
	public Vector3 localPosition;
	public Vector3 localScale;

	void Start()
	{
		if (QualityManager.Instance.GetQuality().showBackgroundParticles) {
			GameObject go = Instantiate(prefabToInstantiate);
			go.transform.SetParent(this.transform);
			go.transform.localPosition = localPosition;
			go.transform.localScale = localScale;


			go.layer = gameObject.layer;
		}	
	}
}
