using UnityEngine;

/// <summary>
/// Declares a MonoBehaviour component with no members of its own.
/// </summary>
public class UnityMenuCommands : MonoBehaviour {
}
