using UnityEngine;

/// <summary>
/// Has no behaviour; screenshots go through RayTracingMaster.SaveImage.
/// </summary>
public class SaveImage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
