/*
 * Links a colour-curve editor UI to RayTracingMaster. Each slider handler copies its slider value
 * into a matching public field and into the same-named RayTracingMaster field; the three hex
 * handlers write RayTracingMaster and the sliders directly, not the public fields. For every
 * channel, y1, x2, y2 and y3 describe a two-segment line through (0, y1), (x2, y2) and (1, y3).
 * Update redraws those segments each frame from the public fields. The panel starts hidden until
 * the toggle shows it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ColourChanger : MonoBehaviour
{
    public float rx2, ry1, ry2, ry3, gx2, gy1, gy2, gy3, bx2, by1, by2, by3;
    
    [SerializeField] private Slider rx2Slider, ry1Slider, ry2Slider, ry3Slider, gx2Slider, gy1Slider, gy2Slider, gy3Slider, bx2Slider, by1Slider, by2Slider, by3Slider;
    /// <summary>
    /// Converts curve coordinates, whose x ends are 0 and 1, to anchored UI units; with 100, a
    /// point at x2 = 0.4 sits 40 units along.
    /// </summary>
    [SerializeField] private float UIPositionMultiplier = 100f;
    [SerializeField] private Image r12, r23, g12, g23, b12, b23;
    [SerializeField] private RayTracingMaster rayTracingMaster;
    [SerializeField] private Toggle activeToggle;
    [SerializeField] private Image rLine1, rLine2;
    [SerializeField] private GameObject partsToMove;
    [SerializeField] private TMPro.TMP_Dropdown centreColourPicker;
    [SerializeField] private TMPro.TMP_InputField outsideInput, middleInput, insideInput;
    [SerializeField] private MoveCamera moveCamera;



    public void OnRx2SliderChanged(){
        rx2 = rx2Slider.value;
        // Slides the middle slider sideways so its handle stands at x2. For example, rx2 = 0.4
        // with the multiplier at 100 anchors it at x = 40; the green and blue handlers do the
        // same.
        ry2Slider.GetComponent<RectTransform>().anchoredPosition = new Vector3(rx2, 0f, 0f)*UIPositionMultiplier;
        rayTracingMaster.rx2 = rx2;
    }
    public void OnRy1SliderChanged(){
        ry1 = ry1Slider.value;
         rayTracingMaster.ry1 = ry1;
    }
    public void OnRy2SliderChanged(){
        ry2 = ry2Slider.value;
        rayTracingMaster.ry2 = ry2;
    }
    public void OnRy3SliderChanged(){
        ry3 = ry3Slider.value;
        rayTracingMaster.ry3 = ry3;
    }

    public void OnGx2SliderChanged(){
        gx2 = gx2Slider.value;
        gy2Slider.GetComponent<RectTransform>().anchoredPosition = new Vector3(gx2, 0f, 0f)*UIPositionMultiplier;
        rayTracingMaster.gx2 = gx2;
    }
    public void OnGy1SliderChanged(){
        gy1 = gy1Slider.value;
        rayTracingMaster.gy1 = gy1;
    }
    public void OnGy2SliderChanged(){
        gy2 = gy2Slider.value;
        rayTracingMaster.gy2 = gy2;
    }
    public void OnGy3SliderChanged(){
        gy3 = gy3Slider.value;
        rayTracingMaster.gy3 = gy3;
    }

    public void OnBx2SliderChanged(){
        bx2 = bx2Slider.value;
        by2Slider.GetComponent<RectTransform>().anchoredPosition = new Vector3(bx2, 0f, 0f)*UIPositionMultiplier;
        rayTracingMaster.bx2 = bx2;
    }
    public void OnBy1SliderChanged(){
        by1 = by1Slider.value;
        rayTracingMaster.by1 = by1;
    }
    public void OnBy2SliderChanged(){
        by2 = by2Slider.value;
        rayTracingMaster.by2 = by2;
    }
    public void OnBy3SliderChanged(){
        by3 = by3Slider.value;
        rayTracingMaster.by3 = by3;
    }
    public void ToggleColourChangerUI(){
        partsToMove.gameObject.SetActive(activeToggle.isOn);
    }
    public void ChangeCenterColour(){
        // Passes the dropdown's selected index unchanged as the centre mode.
        rayTracingMaster.centreMode = centreColourPicker.value;
    }
    public void EditOutsideHex(){
        try {
            // Each pair of hex digits becomes value/256, so "80" gives 0.5 and "FF" gives about
            // 0.996, never 1. Channels are set in red, green, blue order. If a later pair is
            // missing or not hex, the ones already set keep their new values: "FF00" sets red and
            // green before Substring(4,2) throws. The same parsing applies to the middle and
            // inside fields.
            rayTracingMaster.ry1 = ry1Slider.value = Convert.ToInt32(outsideInput.text.Substring(0,2), 16)/256f;
            rayTracingMaster.gy1 = gy1Slider.value = Convert.ToInt32(outsideInput.text.Substring(2,2), 16)/256f;
            rayTracingMaster.by1 = by1Slider.value = Convert.ToInt32(outsideInput.text.Substring(4,2), 16)/256f;
        }
        catch(Exception e){
            Debug.Log(e);
        }
        
    }
    public void EditMiddleHex(){
        try {
            rayTracingMaster.ry2 = ry2Slider.value = Convert.ToInt32(middleInput.text.Substring(0,2), 16)/256f;
            rayTracingMaster.gy2 = gy2Slider.value = Convert.ToInt32(middleInput.text.Substring(2,2), 16)/256f;
            rayTracingMaster.by2 = by2Slider.value = Convert.ToInt32(middleInput.text.Substring(4,2), 16)/256f;
        }
        catch(Exception e){
            Debug.Log(e);
        }
    }
    public void EditInsideHex(){
        try {
            rayTracingMaster.ry3 = ry3Slider.value = Convert.ToInt32(insideInput.text.Substring(0,2), 16)/256f;
            rayTracingMaster.gy3 = gy3Slider.value = Convert.ToInt32(insideInput.text.Substring(2,2), 16)/256f;
            rayTracingMaster.by3 = by3Slider.value = Convert.ToInt32(insideInput.text.Substring(4,2), 16)/256f;
        }
        catch(Exception e){
            Debug.Log(e);
        }
    }
    public void EnableCameraMovement(){
        moveCamera.enabled = true;
    }
    public void DisableCameraMovement(){
        // Disabling the component runs MoveCamera's OnDisable, which disables its input actions,
        // and stops its Update and FixedUpdate, so the view no longer moves.
        moveCamera.enabled = false;
    }
    void Start(){
        // Hides the editor at start, whatever the toggle shows, until ToggleColourChangerUI runs.
        partsToMove.gameObject.SetActive(false);
    }
    void Update()
    {
        // Each segment image is centred on the midpoint of its two points. For example, rx2 = 0.5,
        // ry1 = 0 and ry2 = 0.5 put r12 at (0.25, 0.25) * 100 = (25, 25).
        r12.GetComponent<RectTransform>().anchoredPosition = new Vector3((rx2 + 0f)/2, (ry1 + ry2)/2, 0f) * UIPositionMultiplier;
        r23.GetComponent<RectTransform>().anchoredPosition = new Vector3((rx2 + 1f)/2, (ry2 + ry3)/2, 0f) * UIPositionMultiplier;

        // Tilt is atan(dx / (y1 - y2)) in degrees about z, which gives -45 for the example. When
        // the two y values are equal, the quotient is infinite and Atan yields ±90, laying the
        // image flat.
        r12.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Atan((rx2 - 0f)/(ry1 - ry2)))*Mathf.Rad2Deg);
        r23.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Atan((1f - rx2)/(ry2 - ry3)))*Mathf.Rad2Deg);

        // Local y scale is the segment length in curve units, about 0.707 for the example.
        r12.transform.localScale = new Vector3(1, Mathf.Sqrt(Mathf.Pow(rx2 - 0, 2) + Mathf.Pow(ry2 - ry1, 2)), 1);
        r23.transform.localScale = new Vector3(1, Mathf.Sqrt(Mathf.Pow(1 - rx2, 2) + Mathf.Pow(ry3 - ry2, 2)), 1);




        // Green and blue repeat the red midpoint, angle and length maths with their own points.
        g12.GetComponent<RectTransform>().anchoredPosition = new Vector3((gx2 + 0f)/2, (gy1 + gy2)/2, 0f) * UIPositionMultiplier;
        g23.GetComponent<RectTransform>().anchoredPosition = new Vector3((gx2 + 1f)/2, (gy2 + gy3)/2, 0f) * UIPositionMultiplier;

        g12.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Atan((gx2 - 0f)/(gy1 - gy2)))*Mathf.Rad2Deg);
        g23.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Atan((1f - gx2)/(gy2 - gy3)))*Mathf.Rad2Deg);

        g12.transform.localScale = new Vector3(1, Mathf.Sqrt(Mathf.Pow(gx2 - 0, 2) + Mathf.Pow(gy2 - gy1, 2)), 1);
        g23.transform.localScale = new Vector3(1, Mathf.Sqrt(Mathf.Pow(1 - gx2, 2) + Mathf.Pow(gy3 - gy2, 2)), 1);



        b12.GetComponent<RectTransform>().anchoredPosition = new Vector3((bx2 + 0f)/2, (by1 + by2)/2, 0f) * UIPositionMultiplier;
        b23.GetComponent<RectTransform>().anchoredPosition = new Vector3((bx2 + 1f)/2, (by2 + by3)/2, 0f) * UIPositionMultiplier;

        b12.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Atan((bx2 - 0f)/(by1 - by2)))*Mathf.Rad2Deg);
        b23.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Atan((1f - bx2)/(by2 - by3)))*Mathf.Rad2Deg);

        b12.transform.localScale = new Vector3(1, Mathf.Sqrt(Mathf.Pow(bx2 - 0, 2) + Mathf.Pow(by2 - by1, 2)), 1);
        b23.transform.localScale = new Vector3(1, Mathf.Sqrt(Mathf.Pow(1 - bx2, 2) + Mathf.Pow(by3 - by2, 2)), 1);
    }
}
