/*
 * Drives the editor's side panel and keyboard shortcuts. Each frame, while
 * TerrainEditorController.Instance.selectActive is set, Update turns mouse and key input into
 * selection moves, lane jumps, zoom, tile placement, deletion, column inserts and pickup toggles.
 * Placement and removal go through Create, Delete and Insert, which edit
 * TerrainEditorController.Instance.level and then call Beautify on it. The chosen tile type lives
 * in TerrainEditorController.Instance.selectedTileData.type and is set from preview tiles built in
 * Start, while basicLevel sets how tall a placed column is. keyboardMode, read once in Awake,
 * picks one of two input schemes and placement behaviours, and saving, loading and test play are
 * keyed by the save name field.
 */
using SmartLocalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton panel controller. Instance is only valid after Awake has run, and Start needs
/// Database.Instance and TerrainEditorController.Instance to exist already.
/// </summary>
public class TerrainEditorPanelController : MonoBehaviour
{
    public RectTransform selectPanel;
    public RectTransform selectedItemStartPositionInGui;
    public Text positionStatusLabel;
    public Text selectedObjectName;
    public Text warningLabel;
    public Text basicColumnSizeLabel;

    public Text saveNameInputField;

    public TerrainEditorGuiPropertySelectController propertySelectController;

    public RectTransform block;
    public RectTransform savePanel;
    public RectTransform checkpointProperty;

    public InputField checkpointInputField;

    public Text hardPickupLabel;
    public Text normalPickupLabel;
    public Text easyPickupLabel;

    /// <summary>
    /// Preview tiles shown in the select panel, one per placeable database entry. Exactly one of
    /// them, the one at selectedObjectIndex, is active at a time.
    /// </summary>
    List<SampleTile> sampleTiles;

    /// <summary>
    /// Index into sampleTiles of the previewed type. It wraps around in SelectPanelNextObject and
    /// is set directly by SelectPanelSelectType.
    /// </summary>
    private int selectedObjectIndex = 0;

    /// <summary>
    /// The numbers are kept as they stand. No code here reads this enum.
    /// </summary>
    public enum SpecialObjects
    {
        Spike = -1,
        CeilingSpike = 2
    }

    /// <summary>
    /// Each value is the base height of a lane, the same numbers CalculateBaseLevel returns. PageUp
    /// and PageDown move the selection to the base of another lane by casting these values to int.
    /// </summary>
    public enum Level
    {
        Easy = 1,
        Normal = 9,
        Hard = 17
    }

    /// <summary>
    /// Lane used only to choose the next PageUp or PageDown target. Arrow-key moves do not update
    /// it, so it can differ from the lane the selection is actually in.
    /// </summary>
    Level level;

    private SerializedLevelDataManager levelDataManager;

    /// <summary>
    /// Column height multiplier shown as "Nx" in basicColumnSizeLabel. The keypad keys keep it
    /// between 1 and 4. NextObject lets it reach 0 for spikes, and SelectPanelNextObject resets it
    /// to 0, 1 or 4.
    /// </summary>
    private int basicLevel = 1;
    private static TerrainEditorPanelController instance;
    public static TerrainEditorPanelController Instance { get { return instance; } }

    /// <summary>
    /// True unless the stored preference is 0, and a missing key counts as 1. It switches both the
    /// Update input scheme and the branches taken in Create and Delete.
    /// </summary>
    private bool keyboardMode = true;

    // Use this for initialization
    void Awake()
    {
        // Set first so other objects' Start methods can reach this panel through Instance.
        instance = this;
        sampleTiles = new List<SampleTile>();
        keyboardMode = (PlayerPrefs.GetInt("TerrainEditor.keyboardMode", 1) != 0);

        levelDataManager = new SerializedLevelDataManager();

        // Hidden until CheckTileType finds a checkpoint at the selected position.
        checkpointProperty.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        // Must run before RefreshPickupGUI and any input handling, because it fills sampleTiles
        // and subscribes to the position-selected event.
        CreateSampleTiles();
        level = Level.Easy;

        RefreshPickupGUI();
    }

    // Update is called once per frame
    void Update()
    {
        // All shortcuts are gated on this flag. InputFieldActive clears it, so typing into a text
        // field does not trigger editor keys.
        if (TerrainEditorController.Instance.selectActive)
        {
            if (keyboardMode)
            {
                if (Input.GetAxis("Mouse ScrollWheel") > 0f)
                {
                    // Zoom in only while the size is above 100, so the size stays positive. For
                    // example, 150 becomes 50, and after that further zoom-in is ignored.
                    if (TerrainEditorController.Instance.mainCamera.orthographicSize > 100)
                        TerrainEditorController.Instance.mainCamera.orthographicSize -= 100;
                }
                else if (Input.GetAxis("Mouse ScrollWheel") < 0f)
                {
                    TerrainEditorController.Instance.mainCamera.orthographicSize += 100;
                }
                else if (Input.GetKeyDown(KeyCode.KeypadDivide))
                {
                    // Keypad divide and multiply step the column size within 1 to 4 and always
                    // rewrite the label, even when the size was already at a limit.
                    if (basicLevel > 1)
                    {
                        basicLevel--;
                    }

                    basicColumnSizeLabel.text = basicLevel + "x";
                }
                else if (Input.GetKeyDown(KeyCode.KeypadMultiply))
                {
                    if (basicLevel < 4)
                    {
                        basicLevel++;
                    }

                    basicColumnSizeLabel.text = basicLevel + "x";
                }
            }
            else
            {
                // Outside keyboard mode the wheel steps through the preview tiles instead of
                // zooming. Scrolling down selects the next tile.
                if (Input.GetAxis("Mouse ScrollWheel") < 0f)
                {
                    SelectPanelNextObject(false);
                }
                else if (Input.GetAxis("Mouse ScrollWheel") > 0f)
                {
                    SelectPanelNextObject(true);
                }
            }

            //Tile selection
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                SelectPanelSelectType(TileType.Basic);
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                SelectPanelSelectType(TileType.Spike);
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                SelectPanelSelectType(TileType.CeilingSpike);
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                SelectPanelSelectType(TileType.Spring);
            }
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                SelectPanelSelectType(TileType.SpringTarget);
            }

            // PageDown cycles lanes Easy to Hard to Normal to Easy, and PageUp cycles in the
            // opposite direction. The column index is kept and the height becomes the target
            // lane's base, for example index 12 on Easy gives (12, 17) after PageDown.
            if (Input.GetKeyDown(KeyCode.PageDown))
            {
                Position pos = TerrainEditorController.Instance.GetSelectItemActualPosition();
                // Placeholder only. Every Level value is overwritten by a switch case.
                Position newPos = new Position(1, 1);
                switch (level)
                {
                    case Level.Easy:
                        {
                            newPos = new Position(pos.index, (int)Level.Hard);
                            level = Level.Hard;
                        }
                        break;
                    case Level.Normal:
                        {
                            newPos = new Position(pos.index, (int)Level.Easy);
                            level = Level.Easy;
                        }
                        break;
                    case Level.Hard:
                        {
                            newPos = new Position(pos.index, (int)Level.Normal);
                            level = Level.Normal;
                        }
                        break;
                }

                TerrainEditorController.Instance.SetSelectItemPosition(newPos);
                TerrainEditorCameraController.Instance.CameraToSelected();
            }
            else if (Input.GetKeyDown(KeyCode.PageUp))
            {
                Position pos = TerrainEditorController.Instance.GetSelectItemActualPosition();
                Position newPos = new Position(1, 1);
                switch (level)
                {
                    case Level.Easy:
                        {
                            newPos = new Position(pos.index, (int)Level.Normal);
                            level = Level.Normal;
                        }
                        break;
                    case Level.Normal:
                        {
                            newPos = new Position(pos.index, (int)Level.Hard);
                            level = Level.Hard;
                        }
                        break;
                    case Level.Hard:
                        {
                            newPos = new Position(pos.index, (int)Level.Easy);
                            level = Level.Easy;
                        }
                        break;
                }

                TerrainEditorController.Instance.SetSelectItemPosition(newPos);
                TerrainEditorCameraController.Instance.CameraToSelected();
            }
            else if (Input.GetKeyDown(KeyCode.D))
            {
                // Left Shift is passed as cascade, which only matters outside keyboard mode.
                Delete((Input.GetKey(KeyCode.LeftShift)));
            }
            else if (Input.GetKeyDown(KeyCode.P) || Input.GetKeyDown(KeyCode.Space))
            {
                // Space and P both toggle a point pickup at the selection, and O toggles a coin
                // pickup.
                TerrainEditorGuiPropertySelectController.Instance.CreateOrDeletePickUp(PickupType.Point);
            }
            else if (Input.GetKeyDown(KeyCode.O))
            {
                TerrainEditorGuiPropertySelectController.Instance.CreateOrDeletePickUp(PickupType.Coin);
            }
            else if (Input.GetKeyDown(KeyCode.C))
            {
                // Left Shift is passed as fillBase, which only matters outside keyboard mode.
                Create(Input.GetKey(KeyCode.LeftShift));
            }
            else if (Input.GetKeyDown(KeyCode.Insert))
            {
                Insert();
            }
            else if (Input.GetKeyDown(KeyCode.Delete))
            {
                // The Delete key runs Insert with deInsert set, so it removes a column slice
                // rather than a tile.
                Insert(true);
            }
            else if (Input.GetKeyDown(KeyCode.KeypadPlus))
            {
                if (TerrainEditorController.Instance.mainCamera.orthographicSize > 100)
                    TerrainEditorController.Instance.mainCamera.orthographicSize -= 100;
            }
            else if (Input.GetKeyDown(KeyCode.KeypadMinus))
            {
                TerrainEditorController.Instance.mainCamera.orthographicSize += 100;
            }
            else if ((Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.C)) && Input.GetKeyDown(KeyCode.RightArrow))
            {
                Create(Input.GetKey(KeyCode.LeftShift));
                Position actPos = TerrainEditorController.Instance.GetSelectItemActualPosition();
                TerrainEditorController.Instance.SetSelectItemPosition(new Position(actPos.index + 1, actPos.height));
            }
            else if ((Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.C)) && Input.GetKeyDown(KeyCode.LeftArrow))
            {
                Create(Input.GetKey(KeyCode.LeftShift));
                Position actPos = TerrainEditorController.Instance.GetSelectItemActualPosition();
                TerrainEditorController.Instance.SetSelectItemPosition(new Position(actPos.index - 1, actPos.height));
            }
            else if (Input.GetKey(KeyCode.D) && Input.GetKeyDown(KeyCode.RightArrow))
            {
                Delete((Input.GetKey(KeyCode.LeftShift)));
                Position actPos = TerrainEditorController.Instance.GetSelectItemActualPosition();
                TerrainEditorController.Instance.SetSelectItemPosition(new Position(actPos.index + 1, actPos.height));
            }
            else if (Input.GetKey(KeyCode.D) && Input.GetKeyDown(KeyCode.LeftArrow))
            {
                Delete((Input.GetKey(KeyCode.LeftShift)));
                Position actPos = TerrainEditorController.Instance.GetSelectItemActualPosition();
                TerrainEditorController.Instance.SetSelectItemPosition(new Position(actPos.index - 1, actPos.height));
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                Position actPos = TerrainEditorController.Instance.GetSelectItemActualPosition();
                TerrainEditorController.Instance.SetSelectItemPosition(new Position(actPos.index + 1, actPos.height));
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                Position actPos = TerrainEditorController.Instance.GetSelectItemActualPosition();
                TerrainEditorController.Instance.SetSelectItemPosition(new Position(actPos.index - 1, actPos.height));
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                // In keyboard mode, Up and Down change the column size or the previewed object
                // through NextObject instead of moving the selection vertically.
                if (keyboardMode)
                {
                    NextObject(false);
                }
                else
                {
                    Position actPos = TerrainEditorController.Instance.GetSelectItemActualPosition();
                    TerrainEditorController.Instance.SetSelectItemPosition(new Position(actPos.index, actPos.height + 1));
                }
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                if (keyboardMode)
                {
                    NextObject(true);
                }
                else
                {
                    Position actPos = TerrainEditorController.Instance.GetSelectItemActualPosition();
                    TerrainEditorController.Instance.SetSelectItemPosition(new Position(actPos.index, actPos.height - 1));
                }
            }

            // Pickup counts are recomputed after any key press, since many of the branches above
            // can add or remove pickups.
            if (Input.anyKeyDown)
                RefreshPickupGUI();
        }
    }

    /// <summary>
    /// Counts only point pickups, bucketed by the height of the tile that carries them. Heights
    /// below 8 count as easy, 8 to 15 as normal, and 16 and up as hard. Coin pickups are not
    /// counted.
    /// </summary>
    private void RefreshPickupGUI()
    {
        int numberOfHardPickups = 0;
        int numberOfNormalPickups = 0;
        int numberOfEasyPickups = 0;

        foreach (Tile tile in TerrainEditorController.Instance.level.GetTiles())
        {
            if (tile.pickup != null)
            {
                if (tile.pickup.data.type == PickupType.Point)
                {
                    if (tile.data.position.height < 8)
                    {
                        numberOfEasyPickups++;
                    }
                    else if (tile.data.position.height < 16)
                    {
                        numberOfNormalPickups++;
                    }
                    else
                    {
                        numberOfHardPickups++;
                    }
                }
            }
        }

        hardPickupLabel.text = "Hard pickup: " + numberOfHardPickups;
        normalPickupLabel.text = "Normal pickup: " + numberOfNormalPickups;
        easyPickupLabel.text = "Easy pickup: " + numberOfEasyPickups;
    }

    /// <summary>
    /// Lets one key pair walk through column sizes and then objects. With next set, column types
    /// grow basicLevel up to 4 before moving to the next preview tile. Going back, they shrink to
    /// the minimum (0 for Spike, 1 otherwise) before moving to the previous one.
    /// SelectPanelNextObject then resets the size to the new object's minimum or to 4, so the walk
    /// continues smoothly. For example, Basic at 4x followed by next gives the next object at its
    /// smallest size.
    /// </summary>
    private void NextObject(bool next)
    {
        TileType type = TerrainEditorController.Instance.selectedTileData.type;
        bool columnObject = (type == TileType.Spike || type == TileType.CeilingSpike || type == TileType.Basic || type == TileType.Shrink1 || type == TileType.Shrink2 || type == TileType.Grow1 || type == TileType.Grow2 || type == TileType.Spring);

        if (next)
        {
            if (columnObject && basicLevel < 4)
            {
                basicLevel++;
                basicColumnSizeLabel.text = basicLevel + "x";
            }
            else
            {
                SelectPanelNextObject(next);
            }
        }
        else
        {
            if (columnObject)
            {
                // Only Spike may go down to 0, which makes Create place a single spike one tile
                // below the selection.
                int min = (TerrainEditorController.Instance.selectedTileData.type == TileType.Spike) ? 0 : 1;
                if (basicLevel > min)
                {
                    basicLevel--;
                    basicColumnSizeLabel.text = basicLevel + "x";
                }
                else
                {
                    SelectPanelNextObject(next);
                }
            }
            else
            {
                SelectPanelNextObject(next);
            }
        }
    }

    /// <summary>
    /// Rebuilds the selected tile from its own data. The clone is taken before the tile is
    /// destroyed, so the data survives the removal and is reused for CreateTile.
    /// </summary>
    private void RefreshTerrainObject()
    {
        TileData oldSelectedData = TerrainEditorController.Instance.level.GetTile(TerrainEditorController.Instance.selectedTileData.position).data.CreateClone();

        TerrainEditorController.Instance.level.DestroyTileAtPosition(oldSelectedData.position);
        TerrainEditorController.Instance.level.CreateTile(oldSelectedData);
    }

    /// <summary>
    /// Builds one hidden UI preview per database entry that has a prefab and is not a Trigger. Each
    /// preview is placed at the GUI start point, scaled to 0.8 and moved to the UI layer. At least
    /// one entry must qualify, or indexing sampleTiles[0] throws.
    /// </summary>
    private void CreateSampleTiles()
    {
        foreach (Database.TileEntry entry in Database.Instance.tilePrefabEntries)
        {
            if (entry.prefab != null && entry.type != TileType.Trigger)
            {
                Tile newSampleTile = Instantiate(entry.prefab);
                newSampleTile.transform.SetParent(selectPanel.transform);
                newSampleTile.transform.localPosition = selectedItemStartPositionInGui.transform.localPosition;
                newSampleTile.GetComponent<RectTransform>().pivot = new Vector2(0.5f, .5f);
                newSampleTile.gameObject.layer = LayerMask.NameToLayer("UI");

                newSampleTile.gameObject.transform.localScale = new Vector3(.8f, .8f, 1);

                // GetComponentInChildren returns the tile's own Transform first, and enumerating a
                // Transform visits its direct children. As a result, only the first level of
                // children gets the UI layer.
                foreach (Transform tr in newSampleTile.transform.GetComponentInChildren<Transform>())
                {
                    tr.gameObject.layer = LayerMask.NameToLayer("UI");
                }

                newSampleTile.gameObject.SetActive(false);

                sampleTiles.Add(new SampleTile(newSampleTile, entry.name, entry.type));
            }
        }

        sampleTiles[selectedObjectIndex].tile.gameObject.SetActive(true);
        selectedObjectName.text = sampleTiles[selectedObjectIndex].name;

        // Keeps the editor's selected type matching the preview that is shown.
        TerrainEditorController.Instance.selectedTileData.type = sampleTiles[selectedObjectIndex].type;

        // From here on, every new selection position updates the status label and the checkpoint
        // panel through NewPositionSelected.
        TerrainEditorController.Instance.NewPositionSelectedEvent += NewPositionSelected;
    }

    /// <summary>
    /// Pairs a preview tile with the display name and tile type that selecting it applies.
    /// </summary>
    private class SampleTile
    {
        public Tile tile;
        public string name;
        public TileType type;

        public SampleTile(Tile tile, string name, TileType type)
        {
            this.tile = tile;
            this.name = name;
            this.type = type;
        }
    }

    /// <summary>
    /// Reads the "name" key, the same key that BackToMainMenu writes, into the save field. If
    /// "loadTerrain" is true, it also loads that level. A missing "loadTerrain" key converts to
    /// false, so no load happens.
    /// </summary>
    private void OnLevelDataSet(Hashtable data)
    {
        saveNameInputField.text = data["name"] as string;

        bool loadAfter = System.Convert.ToBoolean(data["loadTerrain"]);

        if (loadAfter)
        {
            StartCoroutine(LoadAfter());
        }
    }

    /// <summary>
    /// Waits two frames before loading from the Resources directory, so the load happens after the
    /// current frame and the next one.
    /// </summary>
    private IEnumerator LoadAfter()
    {
        yield return null;
        yield return null;

        Load();
    }

    /// <summary>
    /// Handler for TerrainEditorController's NewPositionSelectedEvent, subscribed in
    /// CreateSampleTiles.
    /// </summary>
    private void NewPositionSelected(Position pozition)
    {
        positionStatusLabel.text = "Position: {x:" + pozition.index + "; y:" + pozition.height + "}";

        propertySelectController.ActiveSelectPanel(true);

        CheckTileType();
    }

    /// <summary>
    /// Shows the checkpoint editor only when the tile at the selection is a Checkpoint. The field
    /// shows the stored value for that position, or -1 if none is stored. For any other tile, or an
    /// empty cell, the panel is hidden if it was showing.
    /// </summary>
    private void CheckTileType()
    {
        Position selectedPosition = TerrainEditorController.Instance.selectedTileData.position;

        Tile tile = TerrainEditorController.Instance.level.GetTile(selectedPosition);

        if (tile != null && tile.data != null)
        {
            TileType tileType = tile.data.type;

            if (tileType == TileType.Checkpoint)
            {
                checkpointProperty.gameObject.SetActive(true);

                int checkpointValue;

                if (TerrainEditorController.Instance.checkpointValues.TryGetValue(selectedPosition, out checkpointValue))
                {
                    checkpointInputField.text = checkpointValue.ToString();
                }
                else
                {
                    checkpointInputField.text = (-1).ToString();
                }
            }
            else if (checkpointProperty.gameObject.activeSelf)
            {
                HideCheckpointProperty();
            }
        }
        else if (checkpointProperty.gameObject.activeSelf)
        {
            HideCheckpointProperty();
        }
    }

    private void HideCheckpointProperty()
    {
        checkpointProperty.gameObject.SetActive(false);
    }

    /// <summary>
    /// Converts a world point to screen space and flips y, so the origin is at the top-left as GUI
    /// coordinates expect.
    /// </summary>
    private Vector3 WorldToGuiPoint(Vector3 position)
    {
        Vector3 guiPosition = Camera.main.WorldToScreenPoint(position);
        guiPosition.y = Screen.height - guiPosition.y;
        return guiPosition;
    }

    /// <summary>
    /// Called when a text field gains focus. Clearing both flags stops editor shortcuts and camera
    /// control from reacting to the typed keys.
    /// </summary>
    public void InputFieldActive()
    {
        TerrainEditorController.Instance.selectActive = false;
        TerrainEditorCameraController.Instance.activeController = false;
    }

    public void InputFieldDeactive()
    {
        TerrainEditorController.Instance.selectActive = true;
        TerrainEditorCameraController.Instance.activeController = true;
    }

    /// <summary>
    /// Runs only while an input field has focus, which InputFieldActive marks by clearing
    /// selectActive. An existing entry is overwritten only when the value parses and lies in 0 to
    /// checkpointCosts.Length - 1. If the position has no entry yet, one is added with whatever
    /// checkpointValue holds: the parsed number if it lies in that range, else -1. For example, "abc"
    /// logs the exception and stores -1 for a new position.
    /// </summary>
    public void OnChacngeCheckpointInputField()
    {
        if (TerrainEditorController.Instance.selectActive)
            return;

        Position selectedPosition = TerrainEditorController.Instance.selectedTileData.position;
        string textData = checkpointInputField.text;

        int checkpointValue = -1;

        int checkpointValueTest;

        try
        {
            checkpointValue = System.Convert.ToInt32(textData);
            if (checkpointValue >= 0 && checkpointValue < ConfigDatabase.Instance.checkpointConfig.checkpointCosts.Length)
            {
                if (TerrainEditorController.Instance.checkpointValues.TryGetValue(selectedPosition, out checkpointValueTest))
                {
                    TerrainEditorController.Instance.checkpointValues[selectedPosition] = checkpointValue;
                }
            }
            else
            {
                Logger.LogError("Hibás érték: " + checkpointValue);
                checkpointValue = -1;
            }
        }
        catch (System.Exception e)
        {
            Logger.LogException(e);
        }

        if (!TerrainEditorController.Instance.checkpointValues.TryGetValue(selectedPosition, out checkpointValueTest))
        {
            TerrainEditorController.Instance.checkpointValues.Add(selectedPosition, checkpointValue);
        }
    }

    private Coroutine warningCoroutine;

    /// <summary>
    /// Shows the message and clears it after four seconds; a newer message restarts the four seconds.
    /// </summary>
    public void WarningToStatusBar(string message)
    {
        warningLabel.text = message;
        if (warningCoroutine != null) StopCoroutine(warningCoroutine);
        warningCoroutine = StartCoroutine(warningAnimation(4));
    }

    IEnumerator warningAnimation(float time)
    {
        yield return new WaitForSeconds(time);
        warningLabel.text = string.Empty;
    }

    /// <summary>
    /// In keyboard mode, cascade is ignored. With deleteAll, tiles are removed upward from the
    /// selection until the first empty cell. For example, tiles at 3, 4 and 5 with a gap at 6 lose
    /// 3 to 5. spikeX0delete then also clears height -1 of that column. Outside keyboard mode, only
    /// the selected tile goes, and cascade also clears the tiles below it down to the lane base.
    /// </summary>
    public void Delete(bool cascade, bool deleteAll = true, bool spikeX0delete = true)
    {
        Position selectedPosition = TerrainEditorController.Instance.selectedTileData.position;

        if (keyboardMode)
        {
            if (deleteAll)
            {
                // A clone is used so that stepping the height upward does not move the real
                // selection.
                TileData tileData = TerrainEditorController.Instance.selectedTileData.CreateClone();

                while (TerrainEditorController.Instance.level.GetTile(tileData.position) != null)
                {
                    TerrainEditorController.Instance.level.DestroyTileAtPosition(tileData.position);
                    tileData.position.height++;
                }

                if (spikeX0delete)
                {
                    TerrainEditorController.Instance.level.DestroyTileAtPosition(new Position(tileData.position.index, -1)); //X = -1 esetében törli a szinkrongömblű activált tüskét
                }
            }
            else
            {
                TerrainEditorController.Instance.level.DestroyTileAtPosition(TerrainEditorController.Instance.selectedTileData.position);
            }
        }
        else
        {
            TerrainEditorController.Instance.level.DestroyTileAtPosition(selectedPosition);

            if (cascade)
            {
                ///alább lévő magas talapzat rombol, vissza talp szint
                int createToY = CalculateBaseLevel(selectedPosition);
                // For example, a selection at height 12 has lane base 9, so heights 11, 10 and 9
                // are destroyed. Heights of 0 or below map to base 17, so this loop does nothing
                // there.
                for (int y = selectedPosition.height - 1; y >= createToY; y--)
                {
                    TerrainEditorController.Instance.level.DestroyTileAtPosition(new Position(selectedPosition.index, y));
                }
            }
        }

        // Called after every deletion path so neighbouring tiles can update their look.
        TerrainEditorController.Instance.level.Beautify();
    }

    /// <summary>
    /// In keyboard mode, the selected type decides the shape, and most cases first clear an
    /// occupied cell, replacing what was there. Outside keyboard mode, one tile replaces the
    /// selection and fillBase fills Basic tiles below it down to the lane base. In both modes,
    /// Beautify and CheckTileType follow, so a freshly placed checkpoint opens its editor.
    /// </summary>
    public void Create(bool fillBase)
    {
        if (keyboardMode)
        {
            var type = TerrainEditorController.Instance.selectedTileData.type;

            switch (type)
            {
                case TileType.MovingFromLeft:
                    {
                        //replace
                        if (TerrainEditorController.Instance.level.GetTile(TerrainEditorController.Instance.selectedTileData.position) != null)
                        {
                            // Clears the column upward from the selection but keeps the tile at
                            // height -1.
                            Delete(false, true, false);
                        }
                        TerrainEditorController.Instance.level.CreateTile(TerrainEditorController.Instance.selectedTileData);
                    }
                    break;
                case TileType.MovingFromRight:
                    {
                        //replace
                        if (TerrainEditorController.Instance.level.GetTile(TerrainEditorController.Instance.selectedTileData.position) != null)
                        {
                            Delete(false, true, false);
                        }
                        TerrainEditorController.Instance.level.CreateTile(TerrainEditorController.Instance.selectedTileData);
                    }
                    break;
                case TileType.Spike:
                    {
                        //replace
                        if (TerrainEditorController.Instance.level.GetTile(TerrainEditorController.Instance.selectedTileData.position) != null)
                        {
                            Delete(false);
                        }

                        // Stacks basicLevel tiles upward with a Spike on top. For example, size 3
                        // at height 1 gives Basic at 1 and 2 and a Spike at 3. The single newTile
                        // clone is changed and passed again on each pass.
                        if (basicLevel > 0)
                        {
                            TileData newTile = TerrainEditorController.Instance.selectedTileData.CreateClone();
                            newTile.type = TileType.Basic;

                            for (int y = 0; y < basicLevel; y++)
                            {
                                if (y == basicLevel - 1)
                                    newTile.type = TileType.Spike;

                                TerrainEditorController.Instance.level.CreateTile(newTile);
                                newTile.position.height++;
                            }
                        }
                        else
                        {
                            // Size 0 puts one spike a single tile below the selection, for example
                            // at height 0 when height 1 is selected.
                            TileData newTile = TerrainEditorController.Instance.selectedTileData.CreateClone();
                            newTile.position.height--;

                            TerrainEditorController.Instance.level.CreateTile(newTile);
                        }
                    }
                    break;
                case TileType.CeilingSpike:
                    {
                        // A ceiling spike is placed above the selection at selection + 2 +
                        // (basicLevel - 1). For example, height 1 at size 3 gives height 5, and
                        // size 1 gives height 3.
                        if (basicLevel > 1)
                        {
                            TileData newTile = TerrainEditorController.Instance.selectedTileData.CreateClone();

                            newTile.position.height += 2;

                            //radnak legeneráljuk az extra magasságot
                            for (int y = 1; y < basicLevel; y++)
                            {
                                newTile.position.height++;
                            }

                            //replace
                            if (TerrainEditorController.Instance.level.GetTile(newTile.position) != null)
                            {
                                // Removes only the tile at the target cell, which the ceiling
                                // spike replaces; the selected tile stays.
                                TerrainEditorController.Instance.level.DestroyTileAtPosition(newTile.position);
                            }

                            TerrainEditorController.Instance.level.CreateTile(newTile);
                        }
                        else
                        {
                            TileData newTile = TerrainEditorController.Instance.selectedTileData.CreateClone();

                            newTile.position.height += 2;

                            //replace
                            if (TerrainEditorController.Instance.level.GetTile(newTile.position) != null)
                            {
                                TerrainEditorController.Instance.level.DestroyTileAtPosition(newTile.position);
                            }

                            TerrainEditorController.Instance.level.CreateTile(newTile);
                        }
                    }
                    break;
                case TileType.Basic:
                    {
                        //replace
                        if (TerrainEditorController.Instance.level.GetTile(TerrainEditorController.Instance.selectedTileData.position) != null)
                        {
                            Delete(false);
                        }

                        // Builds a solid column of basicLevel tiles from the selected height
                        // upward, with a fresh clone for each tile.
                        if (basicLevel > 1)
                        {
                            for (int i = 0; i < basicLevel; i++)
                            {
                                TileData tileData = TerrainEditorController.Instance.selectedTileData.CreateClone();

                                tileData.position.height += i;

                                TerrainEditorController.Instance.level.CreateTile(tileData);
                            }
                        }
                        else
                        {
                            TerrainEditorController.Instance.level.CreateTile(TerrainEditorController.Instance.selectedTileData);
                        }
                    }
                    break;

                default:
                    // Shrink, Grow and Spring types also land here first. The block below then
                    // clears that column and rebuilds it.
                    TerrainEditorController.Instance.level.CreateTile(TerrainEditorController.Instance.selectedTileData);
                    break;
            }


            // Because the default case has already created a tile, the occupancy check always
            // succeeds here. The column is cleared and rebuilt as basicLevel - 1 Basic tiles with
            // the chosen type on top. For example, a Spring at height 1 and size 3 becomes Basic
            // at 1 and 2 and a Spring at 3.
            if (type == TileType.Shrink1 ||
               type == TileType.Shrink2 ||
               type == TileType.Grow1 ||
               type == TileType.Grow2 ||
               type == TileType.Spring)
            {
                //replace
                if (TerrainEditorController.Instance.level.GetTile(TerrainEditorController.Instance.selectedTileData.position) != null)
                {
                    Delete(false);
                }

                if (basicLevel > 1)
                {
                    int i = 0;
                    for (; i < basicLevel - 1; i++)
                    {
                        TileData tileData = TerrainEditorController.Instance.selectedTileData.CreateClone();

                        tileData.position.height += i;

                        tileData.type = TileType.Basic;
                        TerrainEditorController.Instance.level.CreateTile(tileData);
                    }

                    TileData last = TerrainEditorController.Instance.selectedTileData.CreateClone();
                    last.position.height += i;

                    TerrainEditorController.Instance.level.CreateTile(last);
                }
                else
                {
                    TerrainEditorController.Instance.level.CreateTile(TerrainEditorController.Instance.selectedTileData);
                }
            }
        }
        else
        {
            //replace

            if (TerrainEditorController.Instance.level.GetTile(TerrainEditorController.Instance.selectedTileData.position) != null)
            {
                Delete(false);
            }

            TerrainEditorController.Instance.level.CreateTile(TerrainEditorController.Instance.selectedTileData);

            //alte létrehozása
            if (fillBase)
            {
                // For example, height 12 gives base 9, so Basic tiles go at 11, 10 and 9. Heights
                // of 0 or below give base 17, so nothing is filled.
                int baseLevel = CalculateBaseLevel(TerrainEditorController.Instance.selectedTileData.position);

                int selectedObjectHeight = TerrainEditorController.Instance.selectedTileData.position.height;

                for (int yCursor = selectedObjectHeight - 1; yCursor >= baseLevel; yCursor--)
                {
                    TileData newTile = TerrainEditorController.Instance.selectedTileData.CreateClone();
                    newTile.type = TileType.Basic;

                    newTile.position.height = yCursor;

                    TerrainEditorController.Instance.level.CreateTile(newTile);
                }

            }
        }

        TerrainEditorController.Instance.level.Beautify();

        CheckTileType();
    }

    /// <summary>
    /// Works on the lane that contains the selection, sized by tilesInOneLane. For example, with 8
    /// tiles per lane and height 12, rows 8 to 15 are affected at the selected index. deInsert asks
    /// the level to remove a slice instead of inserting one.
    /// </summary>
    public void Insert(bool deInsert = false)
    {
        int columnIndex = TerrainEditorController.Instance.selectedTileData.position.index;

        int laneHeight = ConfigDatabase.Instance.levelConfig.tilesInOneLane;
        int startLaneIndex = (TerrainEditorController.Instance.selectedTileData.position.height / laneHeight) * laneHeight;
        int endLaneIndex = startLaneIndex + laneHeight - 1;

        TerrainEditorController.Instance.level.Insert(columnIndex, startLaneIndex, endLaneIndex, deInsert);

        TerrainEditorController.Instance.level.Beautify();
    }

    public void SaveButton()
    {
        Save();
        TerrainEditorController.Instance.level.Beautify();
    }

    public void Cancel()
    {
        savePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pending action for the confirm panel: 0 saves, 1 saves and test-plays, 2 saves and
    /// test-plays from the selection. Other values only close the panel.
    /// </summary>
    private int saveType;

    public void SaveMessage(int type)
    {
        savePanel.gameObject.SetActive(true);
        saveType = type;
    }

    public void MessgePanelSaveButton()
    {
        if (saveType == 0)
        {
            Save();
        }
        else if (saveType == 1)
        {
            TestLevel();
        }
        else if (saveType == 2)
        {
            TestLevelAndTeleportBallToSelectedPosition();
        }

        savePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Saves the level and checkpoint values under the save name as typed to the game directory.
    /// It shows a success or failure status for four seconds and returns the result, which the
    /// test-play methods use to decide whether to change scene.
    /// </summary>
    public bool Save()
    {
        bool success = false;

        success = levelDataManager.SaveLevelData(saveNameInputField.text, TerrainEditorController.Instance.level, TerrainEditorController.Instance.checkpointValues, true, true, FileManager.DirectoryType.GameDirectory, FileManager.FileType.Level);
        WarningToStatusBar("Mentés " + ((success) ? "sikeres" : "sikertelen"));

        TerrainEditorController.Instance.level.Beautify();

        return success;
    }

    /// <summary>
    /// The parameterless overload reads a level saved in the game directory, else the Resources
    /// one of that name. This is the path LoadAfter uses.
    /// </summary>
    public void Load()
    {
        Load(FileManager.DirectoryType.ResourcesDirectory);
    }

    /// <summary>
    /// The current tiles are destroyed before loading, so a failed load, where levelData is null,
    /// leaves the editor empty with the old checkpoint values. On success, every cell of the tile
    /// grid is passed to CreateTile, column by column, and the loaded checkpoint dictionary
    /// replaces the editor's own.
    /// </summary>
    public void Load(FileManager.DirectoryType directoryType)
    {
        TerrainEditorController.Instance.level.DestroyAllTiles();

        LevelData levelData = levelDataManager.LoadLevelData(saveNameInputField.text, directoryType, FileManager.FileType.Level);

        if (levelData != null)
        {
            TileData[,] tileData = levelData.tiles;

            int columnSize = tileData.GetLength(0);
            int rowSize = tileData.GetLength(1);

            for (int x = 0; x < columnSize; x++)
            {
                for (int y = 0; y < rowSize; y++)
                {
                    TileData tile = tileData[x, y];
                    TerrainEditorController.Instance.level.CreateTile(tile);
                }
            }

            TerrainEditorController.Instance.checkpointValues = levelData.checkpointValues;
        }

        TerrainEditorController.Instance.level.Beautify();

        RefreshPickupGUI();
    }

    /// <summary>
    /// Passes the save name under "name", so the editor scene can restore the field through
    /// OnLevelDataSet when it comes back.
    /// </summary>
    public void BackToMainMenu()
    {
        Hashtable data = new Hashtable();
        data.Add("name", saveNameInputField.text);

        SceneLoader.LoadLevel((int)Scenes.EditorMenu, data);
    }

    /// <summary>
    /// The scene change happens only after a successful save, so the played level matches the
    /// editor.
    /// </summary>
    public void TestLevel()
    {
        if (Save())
        {
            Hashtable data = new Hashtable();
            data.Add("stageData", new StageData(saveNameInputField.text));

            SceneLoader.LoadLevel((int)Scenes.Ingame, data);
        }
    }

    /// <summary>
    /// Like TestLevel, but also passes the selection's position as "startPosition" so play begins
    /// there.
    /// </summary>
    public void TestLevelAndTeleportBallToSelectedPosition()
    {
        if (Save())
        {
            Hashtable data = new Hashtable();
            data.Add("stageData", new StageData(saveNameInputField.text));
            data.Add("startPosition", TerrainEditorController.Instance.GetSelectItemActualPosition());
            SceneLoader.LoadLevel((int)Scenes.Ingame, data);
        }
    }

    public void SendLevel()
    {
        if (Save())
            Application.OpenURL("mailto:level.designer@studio.example?subject=" + System.Uri.EscapeDataString(saveNameInputField.text) + "&body=" + TilesToString());
    }

    private string TilesToString()
    {
        Logger.LogWarning("Ez a metódus nincs készen.");
        return string.Empty;
    }

    /// <summary>
    /// Removes the tiles only. checkpointValues and the save name are left as they are.
    /// </summary>
    public void ClearEditor()
    {
        TerrainEditorController.Instance.level.DestroyAllTiles();
    }

    /// <summary>
    /// Maps the UI button's string to a camera move. Any other string is ignored.
    /// </summary>
    public void MovingCamera(string movingType)
    {
        switch (movingType)
        {
            case "Up":
                TerrainEditorCameraController.Instance.MovingCamera(TerrainEditorCameraController.MovingType.Up);
                break;
            case "Down":
                TerrainEditorCameraController.Instance.MovingCamera(TerrainEditorCameraController.MovingType.Down);
                break;
            case "Right":
                TerrainEditorCameraController.Instance.MovingCamera(TerrainEditorCameraController.MovingType.Right);
                break;
            case "Left":
                TerrainEditorCameraController.Instance.MovingCamera(TerrainEditorCameraController.MovingType.Left);
                break;
        }
    }

    /// <summary>
    /// Sets the same flag that gates every shortcut in Update.
    /// </summary>
    public void Select(bool active)
    {
        TerrainEditorController.Instance.selectActive = active;
    }

    /// <summary>
    /// Hides the current preview, steps the index with wrap-around (with 6 previews, next from
    /// index 5 gives 0 and previous from 0 gives 5), then shows the new preview and applies its
    /// type. Moving forward resets the size to the type's minimum (0 for Spike, else 1), and moving
    /// back sets it to 4. This lets NextObject walk through sizes seamlessly.
    /// </summary>
    public void SelectPanelNextObject(bool next)
    {
        sampleTiles[selectedObjectIndex].tile.gameObject.SetActive(false);

        if (next)
        {
            if ((selectedObjectIndex + 1) >= sampleTiles.Count)
            {
                selectedObjectIndex = 0;
            }
            else
            {
                selectedObjectIndex++;
            }
        }
        else
        {
            if ((selectedObjectIndex - 1) < 0)
            {
                selectedObjectIndex = sampleTiles.Count - 1;
            }
            else
            {
                selectedObjectIndex--;
            }
        }

        sampleTiles[selectedObjectIndex].tile.gameObject.SetActive(true);
        selectedObjectName.text = sampleTiles[selectedObjectIndex].name;

        TerrainEditorController.Instance.selectedTileData.type = sampleTiles[selectedObjectIndex].type;

        if (next)
             basicLevel = (TerrainEditorController.Instance.selectedTileData.type == TileType.Spike) ? 0 : 1;
        else
            basicLevel = 4;

        basicColumnSizeLabel.text = basicLevel + "x";
    }

    /// <summary>
    /// Picks the first preview of the given type. If none matches, the index ends at Count and
    /// nothing changes. Unlike SelectPanelNextObject, this leaves basicLevel as it was.
    /// </summary>
    private void SelectPanelSelectType(TileType type)
    {
        int index = -1;
        index = 0;
        for (; index < sampleTiles.Count; index++)
        {
            if (sampleTiles[index].type == type)
                break;
        }

        if (index < 0 || index >= sampleTiles.Count)
            return;

        sampleTiles[selectedObjectIndex].tile.gameObject.SetActive(false);

        selectedObjectIndex = index;

        sampleTiles[selectedObjectIndex].tile.gameObject.SetActive(true);
        selectedObjectName.text = sampleTiles[selectedObjectIndex].name;

        TerrainEditorController.Instance.selectedTileData.type = sampleTiles[selectedObjectIndex].type;
    }

    /// <summary>
    /// Maps a height to its lane base. Heights 1 to 8 give 1, heights 9 to 16 give 9, and
    /// everything else, including 0 and negative heights, gives 17.
    /// </summary>
    private int CalculateBaseLevel(Position position)
    {
        if (1 <= position.height && position.height < 9)
        {
            return 1;
        }
        else if (9 <= position.height && position.height < 17)
        {
            return 9;
        }
        else
        {
            return 17;
        }
    }
}
