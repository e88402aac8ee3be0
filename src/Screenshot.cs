using UnityEngine;
using System.IO;

public class Screenshot : MonoBehaviour
{
    public static bool shoted;

    /// <summary>
    /// Captures the screen into shot.png in persistentDataPath.
    /// </summary>
    public static void Shot()
    {
        Application.CaptureScreenshot("shot.png");
        shoted = true;
    }

    /// <summary>
    /// Hands the screenshot to the platform to share.
    /// </summary>
    public static void onShareClick()
    {
        Application.OpenURL("file://" + Path.Combine(Application.persistentDataPath, "shot.png"));
    }
}
