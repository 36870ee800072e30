using UnityEngine;

/*
 * Sizes of mainscene sprites are sticking to a strict schema
 *
 * Background layers (10): Sky, near&far-deep fog, mountains, clouds
 * 
 * Bases Total Layers (30)
 *  - 10 to 1 layer (sorted as 30 to 21 relative to background)
 *  - look at parallax for details
 *  
 * Common z axis for mainscene
 *  - total world: 1 -> -50 (-1 to -50), roughly each layer should be 1-2 apart
 *  - background layers: 1 -> layer 10 (-1 to -10),
 *  - parallex level 4 layer 30 (-21)
 *  - parallex level 3 layer 20 (-11)
 *  - parallex level 2 layer 20 (-31)
 *  - parallex level 1 layer 10 (-41)
 *  
 * Camera width = 24 pixelsPerUnit 
 *  - each level of the parallax base is     1090 pixels (3 sprites wide only into the left or into the right - 6 sprites total, total width is 3270)
 *  - each level of the forground is        1280 pixels (3 sprites wide only into the left or into the right - 6 sprites total, total width is 3840)
*/
public class ParalaxHelper : MonoBehaviour
{
    Camera cam;
    Vector3 defaultPos;

    Vector3 newPos;
    Vector3 offsetPos;

    [Header("Holders")]
    public GameObject level4;
    public GameObject level3;
    public GameObject level2;
    public GameObject level1;

    [Header("MarginsOfWidth")]
    public float level4margin;
    public float level3margin;
    public float level2margin;
    public float level1margin;

    [Header("WorldBounds")]
    public Vector2 worldBoundsX;

    [Header("Level Multipliers")]
    public float level4multiplier;
    /// <summary>
    /// Multipliers scale only the y and z offsets; x comes from the margins.
    /// </summary>
    public float level3multiplier = 0.12f;
    public float level2multiplier = 0.24f;
    public float level1multiplier = 0.48f;

    //these will be derived from the calculated camera size in orthographic 2D
    float cameraOrthoHeight;
    float cameraOrthoWidth;
    float leftEdge;
    float rightEdge;
    private void Awake()
    {
        cam = GetComponent<Camera>();
        // Offsets are measured from the camera position at Awake.
        defaultPos = cam.transform.position;
    }
    // Update is called once per frame
    void LateUpdate()
    {
        // Recomputed every frame so zoom or aspect changes take effect.
        cameraOrthoHeight = cam.orthographicSize * 2;
        cameraOrthoWidth = cam.aspect * cameraOrthoHeight;
        // Range of camera centres that keeps the view inside worldBoundsX. For example, size 5 and
        // aspect 16/9 give a width of 17.78, and bounds (-20, 20) give edges of ±11.11.
        leftEdge = worldBoundsX.x + cameraOrthoWidth / 2;
        rightEdge = worldBoundsX.y - cameraOrthoWidth / 2;
        GetOffsetFromStart();
        SetParalax();
    }

    void GetOffsetFromStart()
    {
        newPos = cam.transform.position;
        offsetPos = newPos - defaultPos;
    }

    void SetParalax() //position interpolation based on camera's x being percentage between -1 and 1
    {
        // Maps the camera x from leftEdge..rightEdge to -1..1. With the edges above, x = 11.11
        // gives 1 and x = 0 gives 0. If the view is as wide as the bounds, the divisor is 0 and
        // the result is not finite.
        float animScale = ((newPos.x - leftEdge) / (rightEdge - leftEdge)) * 2 - 1;
        level4.transform.position = multiplyPosition(offsetPos, level4multiplier, animScale, level4margin);
        level3.transform.position = multiplyPosition(offsetPos, level3multiplier, animScale, level3margin);
        level2.transform.position = multiplyPosition(offsetPos, level2multiplier, animScale, level2margin);
        level1.transform.position = multiplyPosition(offsetPos, level1multiplier, animScale, level1margin);
    }

    //change z axis to get the look i want, because I already moved them in the editor
    Vector3 multiplyPosition(Vector3 offset, float mutliplier, float percentage, float width)
    {
        // This sets the holders' absolute positions every frame. At the start camera position y
        // and z are 0, so the layout has to live in child objects.
        return new Vector3(width * percentage, offset.y * mutliplier, offset.z * mutliplier);
    }
}
