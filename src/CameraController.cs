using UnityEngine;

public class CameraController : MonoBehaviour
{
	//==========DATA==========
	public Camera gameCamera;
	public Vector3 offset;

    // this is the position without any offset, music offset, etc
    private Vector3 rawPosition;

    public Vector3 RawPosition { get { return rawPosition; } }
	
    // the active position of the 'mover'
	private Vector3 moverPosition;

	// cache this so we can use it the next frame to smooth out movement
	private Vector3 previousPosition;

	private int previousBase;
	private int currentBase;
	private float laneSwitchStartTime;
	public float fallStartDelayTime = .15f;
	public float laneSwitchDuration = .5f;
	private bool switching;

	//==========FOR CULLING==========
	public bool useCulling = true;
	private Tile tileReuse;
	private Tile[,] tiles;

	private bool firstFrame = true;

    // the X offset that we lerp toward while selecting music
    private float currentMusicSelectXOffset;
    private float previousMusicSelectXOffset;
    private float targetMusicSelectXOffset;
    private float musicSelectStartTime;
    
    public float musicSelectOffsetX = -567f;
    public float musicSelectTime = 1.5f;

	//==========FUNCTIONS==========

	//Initialize CameraController
	public void Initialize()
	{
        moverPosition = gameCamera.transform.position;
        previousPosition = moverPosition;
        Level level = GameController.Instance.levelController.level;

		previousBase = currentBase = GameController.Instance.ballController.GetLane();
		
		PositionCamera();

        if (useCulling)
        {
            tiles = new Tile[level.data.tiles.GetLength(0), level.data.tiles.GetLength(1)];
            foreach (Tile tile in level.GetTiles())
            {
                tile.gameObject.SetActive(false);
                tiles[tile.data.position.index, tile.data.position.height] = tile;
            }
        }

        GameController.Instance.onBeginMusicSelect += OnBeginMusicSelect;
        GameController.Instance.onMusicSelected += OnEndMusicSelect;
	}

    private void OnBeginMusicSelect()
    {
        previousMusicSelectXOffset = 0;
        targetMusicSelectXOffset = musicSelectOffsetX;
        musicSelectStartTime = Time.unscaledTime;
    }

    private void OnEndMusicSelect(MusicType music)
    {
        previousMusicSelectXOffset = musicSelectOffsetX;
        targetMusicSelectXOffset = 0;
        musicSelectStartTime = Time.unscaledTime;
    }

    private void Update()
    {
        if (Time.unscaledTime <= musicSelectStartTime + musicSelectTime)
        {
            float t = Mathf.InverseLerp(musicSelectStartTime, musicSelectStartTime + musicSelectTime, Time.unscaledTime);
            currentMusicSelectXOffset = Mathf.Lerp(previousMusicSelectXOffset, targetMusicSelectXOffset, t);
        }
        else
        {
            currentMusicSelectXOffset = targetMusicSelectXOffset;
        }
    }

	//Called once per frame
	private void LateUpdate()
	{
        if (GameController.Instance == null || GameController.Instance.state == GameState.None)
        {
            return;
        }
        
        if (GameController.Instance.state != GameState.FinishedSuccess && GameController.Instance.state != GameState.FinishedFailed)
		{
			PositionCamera();
        }

		if (useCulling && GameController.Instance.state != GameState.FinishedFailed)
		{
			CullLevel();
		}
	}

	//Moves the camera to the correct spot depending on where the ball is in the level
    private void PositionCamera()
	{
		//get how far along the levels z plane the ball is
		float x = GameController.Instance.ballController.ball.lineX;

		currentBase = GameController.Instance.ballController.GetLane();

        float modifiedLaneSwitchDuration = laneSwitchDuration;

		// delay the initiation of moving the camera for when you fall and don't modify it when jumping
		float modifiedFallStartDelayTime = previousBase <= currentBase ? 0 : fallStartDelayTime;

		//ball potentially changing lanes, start lerping to new position
		if (previousBase != currentBase && !switching)
		{
			laneSwitchStartTime = Time.time + modifiedFallStartDelayTime;
			switching = true;
		}

		//set your position back to the high level
		if (laneSwitchStartTime + modifiedLaneSwitchDuration < Time.time)
		{
			switching = false;
			previousBase = currentBase;
		}
		//if upon getting back to the high level the player jumped to another lane, it will flag still switching, pull it down because it was already at the correct place
		else if (previousBase == currentBase)
		{
			switching = false;
		}

		//how far to lerp along the way
		float t = Mathf.InverseLerp(laneSwitchStartTime, laneSwitchStartTime + modifiedLaneSwitchDuration, Time.time);

        float currentLaneY = previousBase * ConfigDatabase.Instance.levelConfig.tileHeight;
        float nextLaneY = currentBase * ConfigDatabase.Instance.levelConfig.tileHeight;
        
        // the actual position of the camera w/o offsets, music offset, etc
        rawPosition.x = x;
        rawPosition.y = Mathf.Lerp(currentLaneY, nextLaneY, t);

        // apply offsets to final position
        moverPosition.x = rawPosition.x + offset.x + currentMusicSelectXOffset;
        moverPosition.y = rawPosition.y + offset.y;
        
        if (firstFrame)
        {
            firstFrame = false;
            gameCamera.transform.position = moverPosition;
        }
        else
        {
            gameCamera.transform.position = Vector3.Lerp(previousPosition, moverPosition, 0.5f);
        }

        previousPosition = moverPosition;
    }

    //tile culling
    private void CullLevel()
	{
        float tileW = ConfigDatabase.Instance.levelConfig.tileWidth;
        float tileH = ConfigDatabase.Instance.levelConfig.tileHeight;
		float camSize = gameCamera.orthographicSize;
		Vector3 camPos = gameCamera.transform.position;
		float left = camPos.x - camSize * gameCamera.aspect - tileW;
		float right = camPos.x + camSize * gameCamera.aspect + tileW;
		float bot = camPos.y - camSize - tileH;
		float top = camPos.y + camSize + tileH;

        int iStart = (int) (left / tileW) - 1; //so tile starts before the camera doesn't happen
        int iEnd = (int) (right / tileW); //don't need extra to the right, so a tile doesn't appear early
        int jStart = (int) (bot / tileH); //add extra to the bottom so tiles don't appear/disappear where they fall
        int jEnd = (int) (top / tileH) + 1; //same
        int iMax = tiles.GetLength(0);
        int jMax = tiles.GetLength(1);

        for (int i = iStart; i <= iEnd; i++) // loop through x's or width
        {
            for (int j = jStart; j <= jEnd; j++) // loop through y's or height
            {
                if (i < 0 || i >= iMax)
                {
                    // outside of level
                    continue;
                }

                if (j < 0 || j >= jMax)
                {
                    // outside of level
                    continue;
                }
                
                if (tiles[i, j] == null)
                {
                    // no tile in level at this location
                    continue;
                }

                tileReuse = tiles[i,j];

                bool inXRange = left <= tileReuse.transform.position.x &&
                                tileReuse.transform.position.x <= right;
                bool inYRange = bot <= tileReuse.transform.position.y &&
                                tileReuse.transform.position.y <= top;
                if (inXRange && inYRange)
                {
                    tileReuse.gameObject.SetActive(!tileReuse.hiddenByBeautify);
                } else
                {
                    tileReuse.gameObject.SetActive(false);
                }
            }
        }
    }
}
