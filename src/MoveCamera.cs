/*
 * Keeps the view position, zoom and iteration limit in public static fields and updates them from
 * input. Awake builds the InputMaster, and OnEnable fetches and enables each action from it;
 * OnDisable disables them again. FixedUpdate zooms about the cursor, refreshes the zoom label and
 * adjusts maxIter. That adjustment comes from the quality input or, in FPS mode, from the frame
 * rate that Update measures. Update also handles blur, scene changes, the UI toggle, screenshots,
 * keyboard panning and mouse dragging.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class MoveCamera : MonoBehaviour
{
    //controller objects
    private RayTracingMaster rayTracingMaster;

    //input actions
    private InputMaster inputMaster;
    private InputAction movementVertical, movementHorizontal, movementZoom, quality, menu, toggleUI, screenshot, OIOIOI, cameraDragPressed, blur;
    
    /// <summary>
    /// Base chosen so that 100 log steps span a zoom factor of maxZoom; as the zoom label is measured
    /// from minZoom, it reads 0 at minZoom and about 111 at maxZoom.
    /// </summary>
    private float zoomTextLogBase = Mathf.Pow((float) maxZoom, 0.01f);
    private double oldZoom;
    public float zoomMultiplier, movementMultiplierK, scaleOffset = 3000f, scrollMovementMultiplier;
    public static double minZoom = 0.1, maxZoom = 1.5e+9, x, y, zoom = minZoom;
    public static int maxIter = 300;
    public GameObject FPS, MaxIter, ZoomText, UICanvas, ModeToggle;
    public List<float> deltaTimes;
    public bool UIOn = true, FPSMode;
    public float targetFPS = 40f;
    public int maxIterCap = 1000;
    private float fps;

    private Vector2 lastMousePos;

    //runs before start
    private void Awake()
    {
        inputMaster = new InputMaster();
        rayTracingMaster = GetComponent<RayTracingMaster>();
    }

    //for activating inputs
    private void OnEnable()
    {

        movementVertical = inputMaster.CameraMovement.MoveVertical;
        movementVertical.Enable();
        
        movementHorizontal = inputMaster.CameraMovement.MoveHorizontal;
        movementHorizontal.Enable();

        movementZoom = inputMaster.CameraMovement.Zoom;
        movementZoom.Enable();

        quality = inputMaster.CameraMovement.Quality;
        quality.Enable();

        menu = inputMaster.CameraMovement.Menu;
        menu.Enable();

        toggleUI = inputMaster.CameraMovement.ToggleUI;
        toggleUI.Enable();

        screenshot = inputMaster.CameraMovement.Screenshot;
        screenshot.Enable();

        OIOIOI = inputMaster.CameraMovement.OIOIOI;
        OIOIOI.Enable();

        cameraDragPressed = inputMaster.CameraMovement.Drag;
        cameraDragPressed.Enable();

        blur = inputMaster.CameraMovement.Blur;
        blur.Enable();
    }

    //for deactivating inputs
    private void OnDisable()
    {
        movementVertical.Disable();
        movementHorizontal.Disable();
        movementZoom.Disable();
        quality.Disable();
        menu.Disable();
        toggleUI.Disable();
        screenshot.Disable();
        OIOIOI.Disable();
        cameraDragPressed.Disable();
        blur.Disable();
    }
    //intialize parameters
    void Start()
    {
        lastMousePos = Input.mousePosition;
    }

    void FixedUpdate()
    {
        //camera movement calculations
        //get zoom value

        oldZoom = zoom;
        // One scroll unit counts as 1.5 zoom-axis steps.
        var zoomValue = movementZoom.ReadValue<float>() + Input.mouseScrollDelta.y * 1.5f;

        //zoom in/out
        if (zoom * Mathf.Pow(zoomMultiplier, zoomValue) > minZoom && zoom * Mathf.Pow(zoomMultiplier, zoomValue) < maxZoom)
        {
            zoom *= Mathf.Pow(zoomMultiplier, zoomValue);
        }
        else if (zoom * Mathf.Pow(zoomMultiplier, zoomValue) < minZoom)
        {
            zoom = minZoom;
        }
        else if (zoom * Mathf.Pow(zoomMultiplier, zoomValue) > maxZoom)
        {
            zoom = maxZoom;
        }

        // The cursor's offset from screen centre in view units is pixels / (zoom * scaleOffset);
        // subtracting how that offset changed keeps the point under the cursor fixed. For example,
        // at 300 px right with scaleOffset 3000, zooming from 1 to 2 drops the offset from 0.1 to
        // 0.05, so x grows by 0.05.
        Vector2 newZoomOffset = new Vector2((float )((Input.mousePosition.x - Screen.width / 2d)/(zoom*scaleOffset)), (float )((Input.mousePosition.y - Screen.height / 2d)/(zoom*scaleOffset)));
        Vector2 oldZoomOffset = new Vector2((float )((Input.mousePosition.x - Screen.width / 2d)/(oldZoom*scaleOffset)), (float )((Input.mousePosition.y - Screen.height / 2d)/(oldZoom*scaleOffset)));
        
        x -= newZoomOffset.x - oldZoomOffset.x;
        y -= newZoomOffset.y - oldZoomOffset.y;

        ZoomText.GetComponent<TextMeshProUGUI>().text = Mathf.Round(Mathf.Log((float)zoom, zoomTextLogBase) - Mathf.Log((float) minZoom, zoomTextLogBase)).ToString();

        FPSMode = ModeToggle.GetComponent<ToggleMode>().FPSModeOn;

        //maxIter
        if (maxIter + (int)quality.ReadValue<float>() > 0 && !FPSMode)
        {
            maxIter += (int)quality.ReadValue<float>();
        }

        if (FPSMode){ 
            // FPS mode holds a ±10% band around targetFPS (36 to 44 for 40) and moves maxIter by
            // 1% per fixed step, staying below maxIterCap and above zero. With integer division
            // the step is zero while maxIter is under 100, so such values stay put.
            if (fps > targetFPS + targetFPS/10f && maxIter + maxIter/100 < maxIterCap){
                maxIter += maxIter/100;
            }
            else if (fps < targetFPS - targetFPS/10f && maxIter - maxIter/100 > 0) {
                maxIter -= maxIter/100;
            }
        }

        MaxIter.GetComponent<TextMeshProUGUI>().text = maxIter.ToString();
    }
    //gets called once per frame
    void Update()
    {
        //apply renderer quality
        if (rayTracingMaster.blurStrength - 1 >= 0f || blur.ReadValue<float>() != -1f){
            rayTracingMaster.blurStrength += blur.ReadValue<float>();
        }

        deltaTimes.Add(Time.deltaTime);
        // Keeps about half a second of frame times, oldest removed first: at 60 fps, ceil(0.5 /
        // 0.0167) = 30 entries. The resulting fps also drives FPS mode in FixedUpdate.
        int numDeltaTimes = (int)Mathf.Ceil(0.5f/Time.deltaTime);
        while(deltaTimes.Count > numDeltaTimes) {
            deltaTimes.RemoveAt(0);
        }
        float totalDeltaTimes = 0;
        for (int i = 0; i < deltaTimes.Count; i++){
            totalDeltaTimes += deltaTimes[i];
        }
        float averageDeltaTime = totalDeltaTimes/deltaTimes.Count;
        fps = 1/averageDeltaTime;
        FPS.GetComponent<TextMeshProUGUI>().text = (Mathf.Round(fps * 10)/10).ToString();

        // Uses IsPressed, so changeScene is called on every frame the key stays down.
        if (menu.IsPressed()){
            ChangeScene.changeScene("Menu");
        }
        if (toggleUI.WasPressedThisFrame()){
            if (UIOn){
                UIOn = false;
            }
            else {
                UIOn = true;
            }
        }
        UICanvas.GetComponent<Canvas>().enabled = UIOn;

        if (screenshot.WasPressedThisFrame()){
            rayTracingMaster.SaveImage();
        }

        if (OIOIOI.IsPressed()){
            ChangeScene.changeScene("OIOIOI");
        }

        // Dividing by zoom keeps on-screen pan speed constant; at twice the zoom, view coordinates
        // move half as far.
        x += movementHorizontal.ReadValue<float>() * movementMultiplierK * Time.deltaTime / zoom;
        y += movementVertical.ReadValue<float>() * movementMultiplierK * Time.deltaTime / zoom;
        
        // The first frame of a drag only records the cursor, so the view does not jump by movement
        // made since the last drag.
        if (cameraDragPressed.WasPressedThisFrame()){
            lastMousePos = Input.mousePosition;
        }
        else if (cameraDragPressed.IsPressed()) {
            Vector2 currentMousePos = new Vector2((float )((Input.mousePosition.x - Screen.width / 2d)/(zoom*scaleOffset)), (float )((Input.mousePosition.y - Screen.height / 2d)/(zoom*scaleOffset)));
            Vector2 offset = new Vector2((float )((lastMousePos.x - Screen.width / 2d)/(zoom*scaleOffset)), (float )((lastMousePos.y - Screen.height / 2d)/(zoom*scaleOffset)));
            // Negated so the content follows the cursor: moving right lowers x by the same
            // view-unit distance.
            Vector2 finalOffset = -1*new Vector2(currentMousePos.x - offset.x, currentMousePos.y - offset.y);
            x+= finalOffset.x;
            y+= finalOffset.y;

            lastMousePos = Input.mousePosition;
        }
    }
}
