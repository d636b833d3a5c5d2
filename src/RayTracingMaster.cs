using System;
using UnityEngine;

/// <summary>
/// Holds the values the fractal is drawn with: the three colour gradients from ColourChanger, the
/// centre colour mode and the blur strength from MoveCamera. The drawing itself is a GPU shader
/// that is not part of these scripts.
/// </summary>
public class RayTracingMaster : MonoBehaviour
{
    public float rx2, ry1, ry2, ry3, gx2, gy1, gy2, gy3, bx2, by1, by2, by3;
    public int centreMode;
    public float blurStrength;

    /// <summary>
    /// Saves the current frame as a PNG in persistentDataPath, named after the time it was taken.
    /// </summary>
    public void SaveImage(){
        ScreenCapture.CaptureScreenshot(Application.persistentDataPath + "/" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss-fff") + ".png");
    }
}
