/*
 * Drives one level tile as a UI object. Initialize sets its starting look: pickup, checkpoint,
 * crack and glass state, color and editor-only objects. It also records the tile's resting local
 * position, which short coroutines use as the base for sliding, growing, bouncing, falling,
 * cracking and breaking. Revert undoes gameplay changes: it destroys a collected pickup, restores
 * the recorded position and cylinder size, then calls Initialize again. Initialize must run before
 * MoveTo or Revert, because originalLocalPosition is set only there. CompareTo sorts tiles by lane
 * index and then by height.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Tile : MonoBehaviour, IComparable
{
  public Image cylinderSprite;

  /// <summary>
  /// Tinted by Colorize; each sprite takes the full color, alpha included.
  /// </summary>
  public Image[] colorableSprites;

  /// <summary>
  /// Tinted by Colorize; each system keeps its own start alpha.
  /// </summary>
  public ParticleSystem[] colorableParticles;

  /// <summary>
  /// Shown, hidden and tinted together by Glow; Initialize hides them.
  /// </summary>
  public Image[] glowSprites;

  /// <summary>
  /// Has alpha 0 after Initialize, becomes fully visible in Crack, and is hidden again when the
  /// tile breaks.
  /// </summary>
  public Image crackSprite;

  public ParticleSystem crackParticle;

  /// <summary>
  /// Made opaque by Initialize; BreakAfter makes it transparent while keeping its RGB.
  /// </summary>
  public Image glassSprite;

  public ParticleSystem breakParticle;

  public CanvasGroup endShine;

  /// <summary>
  /// Active only when Initialize runs with isInEditor true.
  /// </summary>
  public GameObject[] onlyInEditor;

  public bool beautifySeparator;

  public Animator animator;

  [HideInInspector]
  public bool hiddenByBeautify;

  [HideInInspector]
  public TileData data;

  [HideInInspector]
  public Pickup pickup;

  /// <summary>
  /// When true, Boing moves the tile but leaves the cylinder height unchanged.
  /// </summary>
  [HideInInspector]
  public bool single;

  /// <summary>
  /// Captured at the end of Initialize; MoveTo offsets are measured from it, and Revert moves the
  /// tile back to it.
  /// </summary>
  private Vector3 originalLocalPosition;

  /// <summary>
  /// The last size given to SetCylinderSize, which Revert restores; Grow and Boing change the
  /// sprite without updating it.
  /// </summary>
  private Vector2 originalCylinderSize;

  /// <summary>
  /// Set by DoPickup so that Revert can destroy the collected pickup.
  /// </summary>
  private Pickup pickedUpPickup;

  /// <summary>
  /// Created by InitCheckpoint and replaced each time a checkpoint tile is initialized.
  /// </summary>
  private Checkpoint checkpoint;

  /// <summary>
  /// Sorts by lane index first, then by height. A tile at (2, 5) comes before (3, 0), and (3, 0)
  /// comes before (3, 1); equal index and height return 0.
  /// </summary>
  public int CompareTo(object obj)
  {
    Tile tile = obj as Tile;
    // Any argument that is not a Tile, including null, throws instead of returning an order.
    if (tile == null)
    {
      throw new Exception("Hibás típus");
    }
    if (this.data.position.index < tile.data.position.index)
    {
      return -1;
    }
    if (this.data.position.index == tile.data.position.index)
    {
      if (this.data.position.height < tile.data.position.height)
      {
        return -1;
      }
      if (this.data.position.height == tile.data.position.height)
      {
        return 0;
      }
      return 1;
    }
    return 1;
  }

  public void Initialize(bool isInEditor, int tilesInOneLane)
  {
    // The pickup is set up first; InitPickup may skip a coin that is already saved as collected.
    if (this.data.pickupData != null)
    {
      this.InitPickup(isInEditor, this.data.pickupData);
    }
    if (this.crackParticle != null)
    {
      this.crackParticle.gameObject.SetActive(false);
    }
    if (this.breakParticle != null)
    {
      this.breakParticle.gameObject.SetActive(false);
    }
    if (this.crackSprite != null)
    {
      this.crackSprite.color = new Color(0f, 0f, 0f, 0f);
    }
    if (this.glassSprite != null)
    {
      this.glassSprite.color = new Color(this.glassSprite.color.r, this.glassSprite.color.g, this.glassSprite.color.b, 1f);
    }
    this.Glow(false);
    // In the editor, tiles are colored by the height band LaneCalculator gives them; in play,
    // every tile starts neutral.
    if (isInEditor)
    {
      ColorType colorForHeight = LaneCalculator.GetColorForHeight(this.data.position.height, tilesInOneLane);
      this.Colorize(Database.Instance.GetColor(colorForHeight));
    }
    else
    {
      this.Colorize(Database.Instance.GetColor(ColorType.TileNeutral));
    }
    for (int i = 0; i < this.onlyInEditor.Length; i++)
    {
      this.onlyInEditor[i].SetActive(isInEditor);
    }
    // The crack ends up white with alpha 0, so it stays invisible until Crack.
    if (this.crackSprite != null)
    {
      this.crackSprite.color = new Color(1f, 1f, 1f, 0f);
    }
    // The checkpoint prefab comes from Database, so a checkpoint is spawned only when
    // Database.Instance exists.
    if (this.data.type == TileType.Checkpoint && Database.Instance != null)
    {
      this.InitCheckpoint();
    }
    // Tile animation follows the current quality setting; without an Animator or a QualityManager,
    // the animator is left as it is.
    if (this.animator != null && QualityManager.Instance != null)
    {
      this.animator.enabled = QualityManager.Instance.GetQuality().animateTiles;
    }
    // Taken from the current position, which is why Revert restores the position before calling
    // Initialize; this keeps the value at the tile's resting point.
    this.originalLocalPosition = base.transform.localPosition;
  }

  private void InitCheckpoint()
  {
    // Destroying the previous instance keeps repeated Initialize or Revert calls from stacking
    // checkpoints on one tile.
    if (this.checkpoint != null)
    {
      UnityEngine.Object.Destroy(this.checkpoint.gameObject);
    }
    this.checkpoint = UnityEngine.Object.Instantiate(Database.Instance.checkpointPrefab);
    this.checkpoint.transform.SetParent(base.transform);
    // As the last sibling it draws above the tile's other UI children; zero position and unit
    // scale center it on the tile at prefab size.
    this.checkpoint.transform.SetAsLastSibling();
    this.checkpoint.transform.localPosition = Vector3.zero;
    this.checkpoint.transform.localScale = Vector3.one;
  }

  private void InitPickup(bool isInEditor, PickupData pickupData)
  {
    // In play, a coin already saved as collected is not spawned again. For a normal stage this is
    // checked per level pack and level; for the daily challenge, in the daily save.
    if (!isInEditor && pickupData.type == PickupType.Coin)
    {
      if (GameController.Instance.IsNormalStage)
      {
        int levelPackNumber = GameController.Instance.stageData.levelPackNumber;
        int levelNumber = GameController.Instance.stageData.levelNumber;
        if (SaveManager.Instance.IsCoinCollected(levelPackNumber, levelNumber, this.data.position))
        {
          return;
        }
      }
      else if (GameController.Instance.IsDailyChallenge && SaveManager.Instance.IsDailyCoinCollected(this.data.position))
      {
        return;
      }
    }
    // After a restart from a saved checkpoint, pickups whose positions were collected before that
    // checkpoint are also skipped.
    if (!isInEditor && GameController.Instance.SavedCheckpointAfterRestart != null && GameController.Instance.SavedCheckpointAfterRestart.pointsCollected.Contains(this.data.position))
    {
      return;
    }
    // An existing pickup object is reused; a new one is instantiated from the prefab for this
    // pickup type only when none is held.
    if (this.pickup == null)
    {
      Pickup pickupPrefab = Database.Instance.GetPickupPrefab(pickupData.type);
      this.pickup = UnityEngine.Object.Instantiate(pickupPrefab);
    }
    this.pickup.transform.position = base.transform.position;
    // The pickup is placed at the tile's world position first and then parented with its world
    // position kept, so it sits on the tile whatever the parent's transform.
    this.pickup.transform.SetParent(base.transform, true);
    this.pickup.data = pickupData;
    // Cleared here so that a pickup reused after Revert can be collected again.
    this.pickup.data.isPickedUp = false;
  }

  public void Revert(bool isInEditor, int tilesInOneLane)
  {
    // Destroying the collected pickup lets the following Initialize create a fresh one through
    // InitPickup.
    if (this.pickedUpPickup != null)
    {
      UnityEngine.Object.Destroy(this.pickedUpPickup.gameObject);
    }
    base.transform.localPosition = this.originalLocalPosition;
    if (this.cylinderSprite != null)
    {
      this.SetCylinderSize(this.originalCylinderSize);
    }
    this.Initialize(isInEditor, tilesInOneLane);
  }

  public void SetCylinderSize(Vector2 size)
  {
    if (this.cylinderSprite != null)
    {
      this.cylinderSprite.rectTransform.sizeDelta = size;
      // Stored so that Revert can return to this size after Grow or Boing change it.
      this.originalCylinderSize = size;
    }
  }

  public void MoveTo(float offset)
  {
    // StartCoroutine cannot run on an inactive object, so hidden tiles skip the slide.
    if (!base.gameObject.activeInHierarchy)
    {
      return;
    }
    base.StartCoroutine(this.MoveToCoroutine(offset));
  }

  /// <summary>
  /// Slides along x over 0.12 seconds from the current offset to the target offset, both measured
  /// from the resting position. For a current offset of 10 and a target of 30, the tile is at 20
  /// halfway through.
  /// </summary>
  private IEnumerator MoveToCoroutine(float offset)
  {
    float startTime = Time.time;
    float duration = 0.12f;
    float startOffset = base.transform.localPosition.x - this.originalLocalPosition.x;
    while (Time.time < startTime + duration)
    {
      float t = Mathf.InverseLerp(startTime, startTime + duration, Time.time);
      if (t > 1f)
      {
        break;
      }
      float currentOffset = Mathf.Lerp(startOffset, offset, t);
      base.transform.localPosition = this.originalLocalPosition + new Vector3(currentOffset, 0f, 0f);
      yield return null;
    }
    // Snaps to the exact target, because the last frame inside the loop stops short of t = 1.
    base.transform.localPosition = this.originalLocalPosition + new Vector3(offset, 0f, 0f);
    yield break;
  }

  /// <summary>
  /// Shows the crack sprite and starts its particle; the tile stays in place until Break.
  /// </summary>
  public void Crack()
  {
    if (this.crackSprite != null)
    {
      this.crackSprite.color = new Color(1f, 1f, 1f, 1f);
    }
    if (this.crackParticle != null)
    {
      this.crackParticle.gameObject.SetActive(true);
    }
  }

  public void Break(float delay)
  {
    base.StartCoroutine(this.BreakAfter(delay));
  }

  /// <summary>
  /// After the delay, starts the break particle and hides both the glass and crack sprites; the
  /// tile object itself stays.
  /// </summary>
  private IEnumerator BreakAfter(float delay)
  {
    yield return new WaitForSeconds(delay);
    if (this.breakParticle != null)
    {
      this.breakParticle.gameObject.SetActive(true);
    }
    if (this.glassSprite != null)
    {
      this.glassSprite.color = new Color(this.glassSprite.color.r, this.glassSprite.color.g, this.glassSprite.color.b, 0f);
    }
    if (this.crackSprite != null)
    {
      this.crackSprite.color = new Color(0f, 0f, 0f, 0f);
    }
    yield break;
  }

  public void Grow(float offset)
  {
    if (!base.gameObject.activeInHierarchy)
    {
      return;
    }
    base.StartCoroutine(this.GrowCoroutine(offset));
  }

  /// <summary>
  /// Raises the tile by offset over 0.12 seconds and lengthens the cylinder by the same amount. The
  /// start values are read at call time, so repeated calls add up, while originalLocalPosition and
  /// originalCylinderSize stay untouched for Revert.
  /// </summary>
  private IEnumerator GrowCoroutine(float offset)
  {
    float startTime = Time.time;
    float duration = 0.12f;
    Vector3 startLocalPosition = base.transform.localPosition;
    Vector2 startSizeDelta = this.cylinderSprite != null ? this.cylinderSprite.rectTransform.sizeDelta : Vector2.zero;
    while (Time.time < startTime + duration)
    {
      float t = Mathf.InverseLerp(startTime, startTime + duration, Time.time);
      if (t > 1f)
      {
        break;
      }
      float currentOffset = Mathf.Lerp(0f, offset, t);
      base.transform.localPosition = startLocalPosition + new Vector3(0f, currentOffset, 0f);
      if (this.cylinderSprite != null)
      {
        this.cylinderSprite.rectTransform.sizeDelta = startSizeDelta + new Vector2(0f, currentOffset);
      }
      yield return null;
    }
    base.transform.localPosition = startLocalPosition + new Vector3(0f, offset, 0f);
    if (this.cylinderSprite != null)
    {
      this.cylinderSprite.rectTransform.sizeDelta = startSizeDelta + new Vector2(0f, offset);
    }
    yield break;
  }

  public void Colorize(Color color)
  {
    for (int i = 0; i < this.colorableSprites.Length; i++)
    {
      this.colorableSprites[i].color = color;
    }
    for (int j = 0; j < this.colorableParticles.Length; j++)
    {
      // The particle start color takes the new RGB but keeps the system's existing alpha.
      this.colorableParticles[j].startColor = new Color(color.r, color.g, color.b, this.colorableParticles[j].startColor.a);
    }
  }

  public void Glow(bool visible)
  {
    this.Glow(visible, Color.white);
  }

  public void Glow(bool visible, Color color)
  {
    for (int i = 0; i < this.glowSprites.Length; i++)
    {
      this.glowSprites[i].gameObject.SetActive(visible);
      this.glowSprites[i].color = color;
    }
  }

  /// <summary>
  /// Moving tiles never bounce; other tiles need an active object for the coroutine.
  /// </summary>
  public void Boing()
  {
    if (this.data.type == TileType.MovingFromLeft || this.data.type == TileType.MovingFromRight)
    {
      return;
    }
    if (!base.gameObject.activeInHierarchy)
    {
      return;
    }
    base.StartCoroutine(this.BoingCoroutine());
  }

  /// <summary>
  /// Dips the tile 4 units for 0.07 seconds, then lifts it back; unless the tile is single, the
  /// cylinder shrinks and regrows by the same 4 units.
  /// </summary>
  private IEnumerator BoingCoroutine()
  {
    base.transform.Translate(0f, -4f, 0f);
    if (!this.single)
    {
      this.cylinderSprite.rectTransform.sizeDelta = this.cylinderSprite.rectTransform.sizeDelta + new Vector2(0f, -4f);
    }
    yield return new WaitForSeconds(0.07f);
    base.transform.Translate(0f, 4f, 0f);
    if (!this.single)
    {
      this.cylinderSprite.rectTransform.sizeDelta = this.cylinderSprite.rectTransform.sizeDelta + new Vector2(0f, 4f);
    }
    yield break;
  }

  public void FallDown(float maxDelay)
  {
    base.StartCoroutine(this.FallDownCoroutine(maxDelay));
  }

  /// <summary>
  /// After a random wait between 0 and maxDelay, the tile drops 750 units in 0.5 seconds. Squaring
  /// t makes it accelerate, so halfway through it has fallen 187.5. There is no final snap; Revert
  /// brings the tile back.
  /// </summary>
  private IEnumerator FallDownCoroutine(float maxDelay)
  {
    yield return new WaitForSeconds(UnityEngine.Random.Range(0f, maxDelay));
    float offset = 750f;
    float startTime = Time.time;
    float duration = 0.5f;
    Vector3 startLocalPosition = base.transform.localPosition;
    while (Time.time < startTime + duration)
    {
      float t = Mathf.InverseLerp(startTime, startTime + duration, Time.time);
      if (t > 1f)
      {
        break;
      }
      float currentOffset = Mathf.Lerp(0f, offset, t * t);
      base.transform.localPosition = startLocalPosition - new Vector3(0f, currentOffset, 0f);
      yield return null;
    }
    yield break;
  }

  /// <summary>
  /// Hands the pickup over to pickedUpPickup, so a second call does nothing and Revert can clean it
  /// up.
  /// </summary>
  public void DoPickup()
  {
    if (this.pickup != null)
    {
      this.pickup.DoPickup();
      this.pickedUpPickup = this.pickup;
      this.pickup = null;
    }
  }

  /// <summary>
  /// Marks a reached checkpoint by tinting the tile and its glow yellow, then lets the checkpoint
  /// object run its own activation.
  /// </summary>
  public void ActivateCheckpoint()
  {
    Logger.Log("Checkpoint tile activated");
    this.Colorize(Color.yellow);
    this.Glow(true, Color.yellow);
    if (this.checkpoint != null)
    {
      this.checkpoint.Activate();
    }
  }
}
