// Stand-in for NativeToolkit (a screenshot plug-in): a screenshot is taken on the next frame, "saved" (the path is printed) and its events fire.
using UnityEngine;

public static class NativeToolkit
{
    public static event Action<Texture2D> OnScreenshotTaken;
    public static event Action<string> OnScreenshotSaved;

    public static void SaveScreenshot(string fileName, string albumName, string fileType)
    {
        EngineLoop.Post(() => {
            if (OnScreenshotTaken != null) OnScreenshotTaken(new Texture2D(Screen.width, Screen.height));
            var path = albumName + "/" + fileName + "." + fileType;
            Debug.Log("Screenshot saved to " + path);
            if (OnScreenshotSaved != null) OnScreenshotSaved(path);
        });
    }
}
