/*
 * Shows or hides a group of objects together. Start sets the shared open state from isOpenOnStart,
 * and each onClick call flips it.
 */
using UnityEngine;

public class ExpandUI : MonoBehaviour
{
    public GameObject[] elements;
    public bool isOpenOnStart;
    private bool isOpen;

    // Start is called before the first frame update
    void Start()
    {
        isOpen = isOpenOnStart;
        setElementVisibility(isOpen);
    }

    public void onClick()
    {
        isOpen = !isOpen;
        setElementVisibility(isOpen);
    }

    private void setElementVisibility(bool visiblity)
    {
        foreach (GameObject go in elements)
        {
            go.SetActive(visiblity);
        }
    }
}
