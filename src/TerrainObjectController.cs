/*
 * Declares an empty Unity component that holds no fields or methods.
 */
using UnityEngine;

public class TerrainObjectController : MonoBehaviour
{
    //==========DATA==========

    //==========FUNCTIONS==========
}
