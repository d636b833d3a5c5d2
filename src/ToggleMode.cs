/*
 * Holds the FPS-mode flag, which Toggle flips and MoveCamera reads each fixed step.
 */
using UnityEngine;

public class ToggleMode : MonoBehaviour
{
    public bool FPSModeOn = false;
    public void Toggle(){
        FPSModeOn = ! FPSModeOn;
    }
}
