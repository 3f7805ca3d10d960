/// <summary>
/// Describes one level cell: its type, emptiness, grid position and optional pickup, copied through
/// ClassCloneCreator.
/// </summary>
public class TileData : ICloneableClass
{
  public TileType type;

  public bool isEmpty;

  [UnityEngine.HideInInspector]
  public bool editorMode;

  [UnityEngine.HideInInspector]
  public Position position;

  [UnityEngine.HideInInspector]
  public PickupData pickupData;

  public TileData(int index, int height, TileType type, bool isEmpty = false)
  {
    this.position = new Position(index, height);
    this.type = type;
    this.isEmpty = isEmpty;
  }

  public TileData()
  {
  }

  public TileData CreateClone()
  {
    return (TileData)this.Clone();
  }

  /// <summary>
  /// Fields whose types implement ICloneableClass are cloned; other fields are copied as
  /// references.
  /// </summary>
  public object Clone()
  {
    return ClassCloneCreator.Clone<TileData>(this);
  }
}
