/*
 * Pans the terrain editor's camera: MovingCamera glides it one lane (tilesInOneLane tiles) up,
 * down, right or left, CameraToSelected glides it onto the selected tile, and while activeController
 * is on, dragging with the mouse moves it. cameraMoving is on while it moves, so the release that
 * ends a drag selects no tile.
 */
using System.Collections;
using UnityEngine;

public class TerrainEditorCameraController : MonoBehaviour
{
    public enum MovingType
    {
        Up,
        Down,
        Right,
        Left
    }

    public float moveTime = 0.25f;
    public float dragThreshold = 10f;

    [HideInInspector]
    public bool cameraMoving;
    [HideInInspector]
    public bool activeController = true;

    bool gliding;
    bool dragging;
    Vector3 lastMousePosition;
    Vector3 pressPosition;

    static TerrainEditorCameraController instance;

    public static TerrainEditorCameraController Instance
    {
        get { return instance; }
    }

    Camera EditorCamera
    {
        get { return TerrainEditorController.Instance.mainCamera; }
    }

    void Awake()
    {
        instance = this;
    }

    public void MovingCamera(MovingType movingType)
    {
        ConfigDatabase.LevelConfig config = ConfigDatabase.Instance.levelConfig;
        Vector3 step = Vector3.zero;
        switch (movingType)
        {
            case MovingType.Up:
                step.y = config.tilesInOneLane * config.tileHeight;
                break;
            case MovingType.Down:
                step.y = -config.tilesInOneLane * config.tileHeight;
                break;
            case MovingType.Right:
                step.x = config.tilesInOneLane * config.tileWidth;
                break;
            case MovingType.Left:
                step.x = -config.tilesInOneLane * config.tileWidth;
                break;
        }
        GlideTo(EditorCamera.transform.position + step);
    }

    public void CameraToSelected()
    {
        Vector3 selected = TerrainEditorController.Instance.selectObject.transform.position;
        GlideTo(new Vector3(selected.x, selected.y, EditorCamera.transform.position.z));
    }

    void GlideTo(Vector3 target)
    {
        StopAllCoroutines();
        StartCoroutine(Glide(EditorCamera.transform.position, target));
    }

    IEnumerator Glide(Vector3 from, Vector3 to)
    {
        gliding = true;
        cameraMoving = true;
        float startTime = Time.time;
        while (Time.time < startTime + moveTime)
        {
            EditorCamera.transform.position = Vector3.Lerp(from, to, (Time.time - startTime) / moveTime);
            yield return null;
        }
        EditorCamera.transform.position = to;
        gliding = false;
        cameraMoving = dragging;
    }

    void Update()
    {
        if (!activeController)
        {
            return;
        }

        Vector3 mouse = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            pressPosition = mouse;
            lastMousePosition = mouse;
        }
        else if (Input.GetMouseButton(0))
        {
            if (!dragging && (mouse - pressPosition).magnitude > dragThreshold)
            {
                dragging = true;
                cameraMoving = true;
            }
            if (dragging)
            {
                // Screen pixels to world units of the orthographic camera.
                float worldPerPixel = EditorCamera.orthographicSize * 2f / Screen.height;
                EditorCamera.transform.position -= (mouse - lastMousePosition) * worldPerPixel;
            }
            lastMousePosition = mouse;
        }
    }

    void LateUpdate()
    {
        // After every Update of the release frame has seen cameraMoving.
        if (dragging && !Input.GetMouseButton(0))
        {
            dragging = false;
            cameraMoving = gliding;
        }
    }
}
