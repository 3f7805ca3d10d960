/*
 * Publishes itself as the static Instance that exposes the GUI camera, and on wake shows the
 * mobile editor panel while hiding the Unity editor panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TerrainEditorGuiController : MonoBehaviour
{
    public RectTransform mobileEditorPanel;
    public RectTransform unityEditorPanel;
    public RectTransform editorPanel;

    public Camera GuiCamera;

    private static TerrainEditorGuiController instance = null;
    public static TerrainEditorGuiController Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        mobileEditorPanel.gameObject.SetActive(true);
        unityEditorPanel.gameObject.SetActive(false);

    }
}
