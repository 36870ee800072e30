using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds an item name and its button image for other scripts to read.
/// </summary>
public class TrayButton : MonoBehaviour
{
    public string itemStr;
    public Image btnImage;
    // Start is called before the first frame update
    void Start()
    {

    }
}
