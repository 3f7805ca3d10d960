/*
 * Abstract player profile exposing an id and display name, with the profile picture delivered
 * asynchronously to a callback.
 */
using UnityEngine;
using System;

public abstract class PlayerData {
  public abstract string PlayerId { get;}
  public abstract string Name { get;}

  public abstract void LoadProfileImage(Action<Texture2D> result);
}
