/*
 * Syncs a dropdown with the saved card set index. On a change, it saves the running game, stores
 * the new index and reloads the active scene so the change takes effect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SolitaireCardsetSelector : MonoBehaviour
{

    public Dropdown dropDown;
    public SolitaireComponent solitairegame;

    void Start()
    {

        if ( dropDown != null && solitairegame != null )
        {
            dropDown.value = PlayerPrefs.GetInt( "cardset", 0 );
            dropDown.onValueChanged.AddListener( ChangeCardSet );
        }
    }

    public void ChangeCardSet( int cardsetIndex = 0 )
    {
        solitairegame.SaveGameState();
        PlayerPrefs.SetInt( "cardset", cardsetIndex );
        SceneManager.LoadScene( SceneManager.GetActiveScene().name );
    }
}
