/*
 * Applies or removes tile properties from the terrain editor's buttons. Each action looks up the
 * tile at the editor's selected position. The nullable type holds which property is being edited
 * until it is confirmed, deleted or cleared. A change shows once the tile is destroyed and rebuilt
 * from a clone of its data. CreateOrDeletePickUp instead toggles the pickup on the top tile of the
 * stack above the selection and beautifies the level.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TerrainEditorGuiPropertySelectController : MonoBehaviour
{
    public TerrainEditorPanelController panelController;

    private static TerrainEditorGuiPropertySelectController instance = null;

    private enum SelectedType
    {
        Pickup,
        ActionSound
    }
    /// <summary>
    /// Null means no property is waiting to be applied or deleted.
    /// </summary>
    private SelectedType? type;

    public static TerrainEditorGuiPropertySelectController Instance
    {
        get { return instance; }
    }

    private Tile selectedTile;

    void Awake()
    {
        instance = this;
    }

    /*
    *  TERRAIN EDITOR SELECT PANEL
    */
   /* UI Button press */
    public void SelectPickupProperty()
    {
        if (SelectedProperty())
        {
            type = SelectedType.Pickup;
            UpdateProperty();
        }
    }

    /* UI Button press */
    public void SelectActionSoundProperty()
    {
        if(SelectedProperty())
        {
            type = SelectedType.ActionSound;
            UpdateProperty();
        }
    }

    /* UI Button press */
    public void DeleteProperty()
    {
        // Needs both a chosen property and a tile at the selected cell. The type is reset
        // afterwards, so a second press does nothing.
        if (type != null && SelectedProperty())
        {
            switch ((SelectedType)type)
            {
                
                case SelectedType.ActionSound:
                    RefreshTerrainObject();
                    panelController.WarningToStatusBar("Action Sound tulajdonságok törlése sikeres.");
                    break;
                case SelectedType.Pickup:
                    selectedTile.data.pickupData = null;
                    RefreshTerrainObject();
                    panelController.WarningToStatusBar("Pickup tulajdonságok törlése sikeres.");  
                    break;
              }
            type = null;
        }
    }

    /*
     * UI Panel Button (OK) activePanelbutton press.
     */
    public void ActiveSelectPanel(bool nextObject = false)
    {
        // Passing true clears the type first, so the apply branch below is skipped.
        if(nextObject)
        {
            SwitchToSelectPanel();
        }

        if (type != null && SelectedProperty())
        {
            switch ((SelectedType)type)
            {
           
                case SelectedType.ActionSound:
                    RefreshTerrainObject();
                    panelController.WarningToStatusBar("Action Sound tulajdonságok beállítása sikeres.");
                    break;
                case SelectedType.Pickup:
                    // Sets a new pickup whose type is the PickupType value 0.
                    selectedTile.data.pickupData = new PickupData((PickupType)StringToEnum("0", typeof(PickupType)));
                    RefreshTerrainObject();
                    panelController.WarningToStatusBar("Pickup tulajdonságok beállítása sikeres.");
                    break;
               }
            SwitchToSelectPanel();
        }
    }

    /*
     * UI Panel Button (Pickup, Power leftSide rightSide) set/Remove pickup.
     */
    public void CreateOrDeletePickUp(PickupType pickupType)
    {
        // Stops with a warning unless the selected cell holds a tile with data, which also means
        // the loop below runs at least once.
        selectedTile = TerrainEditorController.Instance.level.GetTile(TerrainEditorController.Instance.selectedTileData.position);
        if (selectedTile == null || selectedTile.data == null)
        {
            panelController.WarningToStatusBar("Nem választottál ki egyetlen elemet sem.");
            return;
        }

        TileData actualTileD = TerrainEditorController.Instance.selectedTileData.CreateClone();
        int height = actualTileD.position.height;
        TileData lowerTileD = TerrainEditorController.Instance.selectedTileData;

        Tile actualTile;

        // Walks upward while tiles exist, so lowerTileD ends as the data of the topmost tile in
        // the unbroken stack. With tiles at heights 2, 3 and 4 and the selection at 2, the loop
        // stops at 5 and the toggle hits the tile at 4.
        while ((actualTile = TerrainEditorController.Instance.level.GetTile(actualTileD.position)) != null)
        {
            lowerTileD = actualTile.data;
            height++;
            actualTileD.position.height++;
        }

        // An existing pickup is removed; otherwise one of the requested type is added.
        if (lowerTileD.pickupData != null)
        {
            lowerTileD.pickupData = null;
        }
        else
        {
            lowerTileD.pickupData = new PickupData(pickupType);
        }

        TileData data = lowerTileD.CreateClone();
        TerrainEditorController.Instance.level.DestroyTileAtPosition(data.position);
        TerrainEditorController.Instance.level.CreateTile(data);
        TerrainEditorController.Instance.level.Beautify();
    }


    private void RefreshTerrainObject()
    {
        // The clone is taken before the tile is destroyed, and the new tile is built from it at
        // the same position.
        TileData data = selectedTile.data.CreateClone();
        TerrainEditorController.Instance.level.DestroyTileAtPosition(data.position);
        TerrainEditorController.Instance.level.CreateTile(data);
    }

    private void SwitchToSelectPanel()
    {
        type = null;
    }

    private int StringToEnum(string str, Type type)
    {
        // Convert.ToInt32 throws on non-numeric text. A number below 0 or not below the count of
        // enum names becomes 0, so "5" with three names gives 0.
        int nR = Convert.ToInt32(str);
        int length = Enum.GetNames(type).Length;
        if(nR < 0 || nR >= length)
        {
            nR = 0;
        }
        return nR;
    }

    private bool SelectedProperty()
    {
        // Also stores the found tile in selectedTile, which the callers then edit.
        selectedTile = TerrainEditorController.Instance.level.GetTile(TerrainEditorController.Instance.selectedTileData.position);
        if (selectedTile == null)
        {
            TerrainEditorPanelController.Instance.WarningToStatusBar("Nem jelöltél ki elemet.");
            return false;
        }

        return true;
    }

    /* Terrain select panel */
    private void UpdateProperty()
    {
        if(selectedTile == null)
        {
            return;
        }
    }
}
