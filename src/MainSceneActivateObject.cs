using UnityEngine;

/// <summary>
/// Adds no behaviour. Both callbacks are empty.
/// </summary>
public class MainSceneActivateObject : MonoBehaviour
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
