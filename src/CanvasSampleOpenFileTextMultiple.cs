/*
 * Lets a button pick any number of files of any type and shows all their text joined in one Text
 * field. OnClick converts every picked path to a file URI and passes the array to a coroutine. The
 * coroutine loads the files one after another and writes the result only once all have finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SFB;
using System.IO;

[RequireComponent(typeof(Button))]
public class CanvasSampleOpenFileTextMultiple : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {

    }

    public Text output;

    void Start()
    {
        var button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        var paths = StandaloneFileBrowser.OpenFilePanel("Open File", "", "", true);
        if (paths.Length > 0)
        {
            var uri = new List<string>(paths.Length);
            for (int i = 0; i < paths.Length; i++)
            {
                uri.Add(new System.Uri(paths[i]).AbsoluteUri);
            }
            StartCoroutine(OutputRoutine(uri.ToArray()));
        }
    }

    private IEnumerator OutputRoutine(string[] urlArr)
    {
        string outputText = "";
        for (int i = 0; i < urlArr.Length; ++i)
        {
            WWW loader = new WWW(urlArr[i]);
            yield return loader;
            // Texts are joined with no separator between them, in the order the dialog returned
            // the paths.
            outputText += loader.text;
        }
        output.text = outputText;
    }
}
