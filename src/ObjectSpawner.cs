/*
 * Creates one instance of a prefab at startup as a child of this object, with configured local
 * position and scale and this object's layer.
 */
using UnityEngine;

public class ObjectSpawner : MonoBehaviour {

    public GameObject prefabToInstantiate;
    public Vector3 localPosition;
    public Vector3 localScale;

    void Awake() {
        GameObject spawnedObject = Instantiate(prefabToInstantiate);
        // Local position and scale are set after parenting, so the values apply relative to this
        // transform.
        spawnedObject.transform.SetParent(this.transform);
        spawnedObject.transform.localPosition = localPosition;
        spawnedObject.transform.localScale = localScale;
        // Sets only the root object's layer; its children keep their own.
        spawnedObject.layer = gameObject.layer;
    }
}
