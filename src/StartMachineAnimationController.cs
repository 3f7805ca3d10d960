/*
 * Forwards each call of Fortyog to everything subscribed to the static onFortyogas.
 */
using System;
using UnityEngine;

public class StartMachineAnimationController : MonoBehaviour {
    public static Action onFortyogas = () => { };
    public void Fortyog()
    {
        onFortyogas();
    }
}
