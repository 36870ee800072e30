/*
 * Stores per-game played and won counts in PlayerPrefs under keys built from the name without
 * ".txt". For example, "deal.txt" uses the keys deal.played and deal.won.
 */
using System;
using UnityEngine;

public class StatsComponent : MonoBehaviour
{
    string _gameId(string game)
    {
        return game.Replace(".txt", "");
    }

    public int GetGamesPlayed( string game )
    {
        return PlayerPrefs.GetInt( _gameId( game ) + ".played", 0 );
    }

    public int GetGamesWon( string game )
    {
        return PlayerPrefs.GetInt( _gameId( game ) + ".won", 0 );
    }

    public void IncrementGamesWon( string game )
    {
        int won = GetGamesWon( game );
        int played = GetGamesPlayed( game );

        // Keeps wins from passing plays: with 3 played and 3 won, won drops to 2 and is then saved
        // as 3.
        if ( won >= played)
        {
            won = played - 1;
        }

        PlayerPrefs.SetInt( _gameId( game ) + ".won", won + 1 );
    }

    public void IncrementGamesPlayed( string game )
    {
        int played = GetGamesPlayed( game );
        PlayerPrefs.SetInt( _gameId( game ) + ".played", played + 1 );
    }

    public void ResetGame( string game )
    {
        PlayerPrefs.DeleteKey( _gameId( game ) + ".played" );
        PlayerPrefs.DeleteKey( _gameId( game ) + ".won" );
    }
}
