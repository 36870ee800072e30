/*
 * Holds the file name that GalleryManager stores under TreeToEdit when this object is clicked.
 */
using UnityEngine;

public class GalleryEditTree : MonoBehaviour
{
    public string treeToEdit;
}
