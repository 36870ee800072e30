/*
 * Serializable pair naming a toggle's category and the chosen item.
 */
using UnityEngine;

[System.Serializable] 
public class BuilderToggle
{
    public string category;
    public string item;
}
