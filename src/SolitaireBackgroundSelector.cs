/*
 * Chooses the background sprite from an index saved under the cardset key. Awake applies it, Start
 * syncs the dropdown, and each dropdown change saves the new index and reapplies it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class SolitaireBackgroundSelector : MonoBehaviour
{

    public SpriteRenderer background;

    public string cardset = "cardset";

    public Dropdown dropDown;

    void Awake()
    {
        SetBackground();
    }

    void Start()
    {
        if ( dropDown != null )
        {
            dropDown.value = PlayerPrefs.GetInt( cardset, 0 );
            SetBackground( dropDown.value );
            dropDown.onValueChanged.AddListener( ChangeBackground );
        }
    }

    public void ChangeBackground( int backgroundIndex = 0)
    {
        PlayerPrefs.SetInt( cardset , backgroundIndex );
        SetBackground( backgroundIndex );
    }

    public void SetBackground( int backgroundIndexOverride = 0 )
    {
        int index = backgroundIndexOverride;

        // Zero also means no override, so index 0 is read back from prefs. Sprites are numbered
        // from 1, so index 2 loads bg3, and a missing sprite leaves the current one in place.
        if( backgroundIndexOverride == 0 )
        {
            index = PlayerPrefs.GetInt( cardset, 0 );
        }
        
        Sprite sprite = Resources.Load<Sprite>( string.Format( "Images/TriPeaks/bg{0}", index + 1 ) );

        if ( sprite != null )
        {
            background.sprite = sprite;
        }
    }
}
