/*
 * Scrolls the foreground and background textures of a UI image's material with the camera to give
 * parallax. Initialize must run first: it caches the material, the camera controller and the
 * highest camera height, and hides the object when the quality setting turns the background off.
 * Each LateUpdate, outside the main menu, it sets the offset and scale of both textures.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundShaderController : MonoBehaviour 
{
	public float backgroundMovement;
	public float foregroundMovement;
	public float backgroundScale;
	public float foregroundScale;

	public int numberOfLanes = 3;

	private float screenWidth;
	private float screenHeight;
	private float maxCameraHeight;

	private RectTransform rectTransform;
	private CameraController cameraController;	
	private Material sharedMaterial;

	public void Initialize()
	{
		rectTransform = GetComponent<RectTransform>();
		if(GameController.Instance != null)
		{
			cameraController = GameController.Instance.cameraController;
		}

		sharedMaterial = GetComponent<Image>().materialForRendering;
		// Highest camera height spans every lane but the first: 10 tiles per lane, 3 lanes and
		// tile height 2 give 10 * 2 * 2 = 40.
		maxCameraHeight = 
			ConfigDatabase.Instance.levelConfig.tilesInOneLane * (numberOfLanes - 1) * 
			ConfigDatabase.Instance.levelConfig.tileHeight;

		gameObject.SetActive(QualityManager.Instance.GetQuality().showBackground);
	}

	private void LateUpdate()
	{
		if(GameController.Instance == null || GameController.Instance.state == GameState.MainMenu)
		{
			return;
		}

		screenWidth = rectTransform.rect.width;
		screenHeight = rectTransform.rect.height;
					
		PositionBackground("_ForegroundTex", foregroundMovement, foregroundScale, 2f);
		PositionBackground("_BackgroundTex", backgroundMovement, backgroundScale, 1f);			
	}

	private void PositionBackground(string param, float movementMultiplier, float scale, float xscale = 1f)
	{		
		float moveOffsetX, moveOffsetY, x, y;
		moveOffsetX = cameraController.RawPosition.x / 1000f * movementMultiplier / xscale;
		// Vertical offset runs from 0 at camera height 0 to 1 - scale at maxCameraHeight, clamped
		// by InverseLerp, so a texture scaled to 0.6 pans 0.4 of its height.
		moveOffsetY = Mathf.Lerp(0f, 1f - scale, Mathf.InverseLerp(0f, maxCameraHeight, cameraController.RawPosition.y));

		// Keeps the horizontal offset in [0, 1) so the texture wraps as the camera moves on.
		moveOffsetX = Mathf.Repeat(moveOffsetX, 1f);

		// Horizontal tiling follows the screen aspect ratio; an xscale of 2 halves both the
		// foreground's tiling and its scrolling.
		x = screenWidth / screenHeight * scale / xscale;
		y = scale;

		sharedMaterial.SetTextureOffset(param, new Vector2(moveOffsetX, moveOffsetY));
		sharedMaterial.SetTextureScale(param, new Vector2(x, y));
	}	
}
