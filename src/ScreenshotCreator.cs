/*
 * Saves a PNG screenshot at a fixed resolution, combining several cameras, when F12 is pressed or
 * TakeScreenshot is called. A flag ignores new requests while a capture is pending. The coroutine
 * waits for the end of the frame, renders every camera in array order into one shared
 * RenderTexture, and reads it into a texture. It then encodes and writes the file under
 * persistentDataPath/Screenshots.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Collections.Generic;

public class ScreenshotCreator : MonoBehaviour {
	public int resWidth = 2550; 
	public int resHeight = 3300;
    public Camera[] camerasInOrder;
   
    bool isTakingScreenshot;

    public static string ScreenShotName(int width, int height) {
        // For 2550x3300 this yields ".../Screenshots/Screenshot <yyyyMMddHHmmss> 2550x3300.png",
        // so the name changes only once per second.
        return string.Format("{0}/Screenshots/Screenshot {1} {2}x{3}.png", 
                             Application.persistentDataPath, 
                             System.DateTime.Now.ToString("yyyyMMddHHmmss"),
                             width, height);
    }

    void LateUpdate() {
        if (Input.GetKeyDown(KeyCode.F12)) {
            TakeScreenshot();
        }
    }

    public void TakeScreenshot() {
        if (isTakingScreenshot) {
            return;
        }
        StartCoroutine(TakeScreenshotCoroutine());
    }

    IEnumerator TakeScreenshotCoroutine() {
        isTakingScreenshot = true;
        // Capturing waits until the frame has finished rendering.
        yield return new WaitForEndOfFrame();
        Texture2D screenShot = CaptureFromAllCamera();
        SaveImage(screenShot);
        // The texture is destroyed after saving, since each capture allocates a new one.
        Destroy(screenShot);
        isTakingScreenshot = false;
    }

    Texture2D CaptureFromAllCamera() {
        // A 24-bit depth buffer is shared by every camera rendering into this target.
        RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
        for (int i = 0; i < camerasInOrder.Length; i++) {
            camerasInOrder[i].targetTexture = rt;
            camerasInOrder[i].Render();
         
            // Only depth is discarded and color is kept, so each later camera draws over the
            // earlier ones' image without being hidden by their depth.
            camerasInOrder[i].targetTexture.DiscardContents(false, true);
            // Resetting the target returns the camera to rendering on screen.
            camerasInOrder[i].targetTexture = null;
        }
        RenderTexture.active = rt;
        
        Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
        // ReadPixels copies from RenderTexture.active, which is why rt is made active first and
        // cleared afterwards.
        screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
        RenderTexture.active = null;
        Destroy(rt);

        return screenShot;
    }

    void SaveImage(Texture2D screenShot) {    
        byte[] bytes = screenShot.EncodeToPNG();
        string filename = ScreenShotName(resWidth, resHeight);
        // The folder is created first so that WriteAllBytes has somewhere to write.
        System.IO.Directory.CreateDirectory(string.Format("{0}/Screenshots/", Application.persistentDataPath));
        File.WriteAllBytes(filename, bytes);
        Logger.Log(string.Format("Took screenshot to: {0}", filename));
    }
}
