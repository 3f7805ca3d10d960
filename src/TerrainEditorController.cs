/*
 * Lets the terrain editor pick a grid cell by click or tap. Update turns a released pointer into a
 * world point at canvas depth and snaps it to a tile column and row. SetSelectItemPosition clamps
 * that cell, stores it in selectedTileData and moves the select marker. Awake builds the
 * databases, level and marker. Start needs the GUI camera and selects index 0, height 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class TerrainEditorController : MonoBehaviour
{
    /*
* Prefab instance variables 
*/
    public Database databasePrefab;
    public ConfigDatabase configDatabasePrefab;
    public GameObject selectObjectPrefab;
    public Level levelPrefab;
    public Camera mainCamera;
    public Canvas gameObjectCanvas;

    public TileData selectedTileData;


    /*
 * Instance variables
 */
    [HideInInspector]
    public GameObject selectObject;
    [HideInInspector]
    public Database database;
    [HideInInspector]
    public ConfigDatabase configDatabase;
    [HideInInspector]
    public Level level;

    /// <summary>
    /// When false, clicks and taps no longer change the selection.
    /// </summary>
    public bool selectActive = true;
    private float defaulColumnWidth;
    private float defaultColumnHeight;
    [HideInInspector]
    public Dictionary<Position, int> checkpointValues = new Dictionary<Position, int>();

    private Camera guiCamera;
    private static TerrainEditorController instance;
    /// <summary>
    /// Starts as an empty handler so it can be invoked with no subscribers.
    /// </summary>
    public System.Action<Position> NewPositionSelectedEvent = (a) => { };
    private Vector2 blocker = Vector2.zero;

    public static TerrainEditorController Instance
    {
        get { return instance; }
    }

    private Vector2 Blocker
    {
        get
        {
            // The block's screen position is computed on first use, with zero meaning not yet
            // computed, so a real result of zero is recomputed on every access.
            if (blocker == Vector2.zero)
            {
                blocker = RectTransformUtility.WorldToScreenPoint(guiCamera, TerrainEditorPanelController.Instance.block.transform.position);
            }
            return blocker;
        }
    }


    void Awake()
    {
        instance = this;
        database = Instantiate(databasePrefab);
        database.transform.parent = transform;

        configDatabase = Instantiate(configDatabasePrefab);
        configDatabase.transform.parent = transform;

        level = Instantiate(levelPrefab);
        level.isInEditor = true;

        level.transform.parent = this.gameObjectCanvas.transform;
        level.transform.localScale = new Vector3(1, 1, 1);

        checkpointValues = new Dictionary<Position, int>();
        // Tile size is read through the static ConfigDatabase.Instance, so that instance must
        // exist by this point; the marker is then scaled to one tile.
        defaulColumnWidth = ConfigDatabase.Instance.levelConfig.tileWidth;
        defaultColumnHeight = ConfigDatabase.Instance.levelConfig.tileHeight;


        selectObject = Instantiate(selectObjectPrefab);
        selectObject.transform.SetParent(gameObjectCanvas.transform);
        selectObject.transform.localScale = new Vector3(defaulColumnWidth, defaultColumnHeight, 1);

        selectedTileData = new TileData();

        selectedTileData.pickupData = null;
    }

    void Start()
    {
        // Start runs after every Awake, so the GUI controller's Instance is set by now.
        guiCamera = TerrainEditorGuiController.Instance.GuiCamera;
        this.gameObjectCanvas.transform.localScale = Vector3.one;

        SetSelectItemPosition(new Position(0, 1));

    }

    void Update()
    {
        // Acts only on release: left mouse up, or the first touch ending or being cancelled.
        if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)))
        {
            if (selectActive && !TerrainEditorCameraController.Instance.cameraMoving)
            {
                Vector3 mousePos = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
                float distance = gameObjectCanvas.transform.position.z - this.mainCamera.transform.position.z;
                Vector3 newPos = new Vector3(mousePos.x, mousePos.y, distance);
                // Releases at or above the block's screen height land on the panel and are
                // ignored.
                if (newPos.y >= Blocker.y)
                {
                    return;
                }
                newPos = mainCamera.ScreenToWorldPoint(newPos);

                // With tile width and height 1, the world point (3.4, 1.6) gives x = round(2.9) =
                // 3 and y = round(2.1) = 2, and the marker is then centred at (3.5, 1.5).
                int x = (int)Mathf.Round((newPos.x - defaulColumnWidth / 2) / defaulColumnWidth);
                int y = (int)Mathf.Round((newPos.y + defaultColumnHeight / 2) / defaultColumnHeight);
                SetSelectItemPosition(new Position(x, y));
            }
        }
     }

    public Position GetSelectItemActualPosition()
    {
        Position position = new Position();
        // Inverts the placement formula of SetSelectItemPosition, truncating toward zero rather
        // than rounding.
        position.index = (int)((selectObject.transform.position.x - defaulColumnWidth / 2) / defaulColumnWidth);
        position.height = (int)((selectObject.transform.position.y + defaultColumnHeight / 2) / defaultColumnHeight);
        return position;
    }

    public void SetSelectItemPosition(Position position)
    {
        float distance = this.gameObjectCanvas.transform.position.z - this.mainCamera.transform.position.z;

        int x = position.index;
        int y = position.height;

        // Negative indices are clamped to 0 with a status warning, shown twice when both are
        // negative.
        if (x < 0)
        {
            x = 0;
            TerrainEditorPanelController.Instance.WarningToStatusBar("Ez a mező már nem a pálya része. (Mozgasd a kamerát)");
        }
        if (y < 0)
        {
            y = 0;
            TerrainEditorPanelController.Instance.WarningToStatusBar("Ez a mező már nem a pálya része. (Mozgasd a kamerát)");
        }

        Position newPosition = new Position(x, y);
        // Only a changed cell updates the stored position, raises the event and moves the marker,
        // so picking the same cell again does nothing. Listeners run before the marker moves.
        if (!newPosition.Equals(selectedTileData.position))
        {
            selectedTileData.position = newPosition;
            NewPositionSelectedEvent(newPosition);
            selectObject.transform.position = new Vector3(x * defaulColumnWidth + defaulColumnWidth / 2, y * defaultColumnHeight - defaultColumnHeight / 2, distance);
        }

    }
}
