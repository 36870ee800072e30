/*
 * Lets a button save a fixed example string as a text file. OnClick opens a save dialog proposing
 * sample.txt and writes _data to the returned path, replacing any existing file.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SFB;
using System.IO;

[RequireComponent(typeof(Button))]
public class CanvasSampleSaveFileText : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
    }

	public Text output;

    //this will be saved to txt
    private string _data = "Example text created by StandaloneFileBrowser";
  
    void Start()
    {
        var button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }
    public void OnClick()
    {
        // Saving
        var path = StandaloneFileBrowser.SaveFilePanel("Title", "", "sample", "txt");
        // A null or empty path skips the write.
        if (!string.IsNullOrEmpty(path))
        {
            File.WriteAllText(path, _data);
        }
    }
}
