using System;
using System.Text;
using UnityEngine;
using System.IO;
using SolitaireEngine;

public class TriPeaksStateManager : MonoBehaviour
{

    public SolitaireComponent solitairegame;

    void Update()
    {
    }

    /// <summary>
    /// Loads the board state from a canonical state file.
    /// </summary>
    public void LoadBoardStateFromFile(string filePath)
    {
        // Read the lines of the file.
        string[] fileLines = File.ReadAllLines(filePath);
        
        LoadBoardStateFromTextLines(fileLines);
    }


    /// <summary>
    /// Loads the board state from a canonical state file
    /// </summary>
    public void LoadBoardStateFromText(string text)
    {
        // Split the text string into lines.
        string[] textLines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

        LoadBoardStateFromTextLines(textLines);
    }

    /// <summary>
    /// Loads the board state from a canonical state file
    /// </summary>
    public void LoadBoardStateFromTextLines(string[] lines)
    {
        // Lines map to stacks by position: the Nth data line fills stacks[N], so line order must
        // match the stack list.
        int resultIndex = 0;

        // Hashed is the default because the saver writes the header only in readable mode.
        bool hashedNotation = true;

        foreach (string line in lines)
        {
            if (string.IsNullOrEmpty(line)) { continue; }

            // Check if the line is a comment line where the first character is the '#' character.
            if( line.StartsWith("#", StringComparison.Ordinal ) )
            {
                // Check if the line is a notation control line.
                if( !line.StartsWith("###Notation", StringComparison.Ordinal ) ) { continue; }

                // An unknown notation value leaves the current mode unchanged.
                string notation = line.Substring( "###Notation".Length ).Trim();
                // This will compare a string literal to the calculated string of the notation value...
                // This is why a switch statement was used rather than a series of else if statements.
                switch( notation )
                {
                    case "hashed":
                        hashedNotation = true;
                        break;
                    case "readable":
                        hashedNotation = false;
                        break;
                }

                continue;
            }

            // Split the line into sections.
            string[] sections = line.Split(new[] { ": " }, StringSplitOptions.RemoveEmptyEntries);

            // Check that the line split into exactly two sections.
            if( sections.Length != 2 )
            {
                throw new Exception( "Failed line split. Expected 2 entries, got " + sections.Length );
            }

            string stackName = sections[0];

            // Get the actual stack.
            SolStack stack = solitairegame.game.stacks[resultIndex];

            // Check if the name of the stack section matches the type of the next stack object.
            if ( stack.GetType().Name != stackName )
            {
                throw new Exception( "Type mismatch. Expected " + stack.GetType().Name + ", but got " + stackName );
            }

            // Check if the stack is occupied.
            if( sections[1] != "EMPTY" )
            {
                string[] cardHashes = sections[1].Split(',');

                // The stack is cleared first so loaded cards replace the old ones.
                stack.Clear();

                // Loop through the cards.
                for( int i = 0; i < cardHashes.Length; i++ )
                {

                    if ( hashedNotation )
                    {
                        // Create a card from the hash.
                        Card card = new Card(int.Parse(cardHashes[i]));
                        // Add the card.
                        stack.AddCard(card);
                    }
                    else
                    {
                        // Parse the card naively.
                        string cardNotation = cardHashes[i];

                        // Readable cards take two characters, or three with a leading '?' for a
                        // face-down card.
                        if( cardNotation.Length != 2 && cardNotation.Length != 3 )
                        {
                            throw new Exception(string.Format("Notation format incorrect. Expected 2 or 3 chars, but got {0} chars.", cardNotation.Length) );
                        }

                        bool faceUp = true;

                        if ( cardNotation.Length == 3 && cardNotation[ 0 ] == '?' )
                        {
                            // If the card is face down, cut off the '?' character.
                            cardNotation = cardNotation.Substring(1);
                            faceUp = false;
                        }
                        
                        var card = new Card(cardNotation);
                        
                        // Readable cards set their face explicitly; hashed cards take theirs from
                        // the Card(int) constructor.
                        card.open = faceUp;
                        
                        // Add the card.
                        stack.AddCard(card);

                    }
                }
            }

            else
            {
                stack.Clear();
            }

            resultIndex++;

        }

        // Runs once after all stacks are filled, so derived state reflects the whole board.
        solitairegame.Recalculate();
    }

    /// <summary>
    /// Saves the current state of the game to a file.
    /// </summary>
    /// <param name="filePath">The path of the file to write to.</param>
    /// <param name="readableMode">Whether or not to write the state in readable state.</param>
    public void SaveBoardStateToFile( string filePath, bool readableMode = false )
    {
        string state = SaveBoardStateToText( readableMode );
        File.WriteAllText( filePath, state );
    }

    /// <summary>
    /// Saves the current state of the game to a string.
    /// </summary>
    /// <param name="readableMode">Whether or not to write the state in readable state.</param>
    public string SaveBoardStateToText( bool readableMode = false )
    {
        StringBuilder stateBuilder = new StringBuilder();

        if( readableMode )
        {
            stateBuilder.AppendLine( "###Notation readable" );
        }

        // Track the number of cards in a stack.
        int cardForwarder = 0;
        
        foreach( SolStack stack in solitairegame.game.stacks )
        {
            // Format: "StackName: "
            stateBuilder.Append( stack.GetType().Name + ": " );

            
            // Loop over each card.
            foreach ( Card card in stack.cards )
            {
                // Format: CARDHASH
                if ( !readableMode )
                {
                    // Hashed output carries no header; LoadBoardStateFromTextLines assumes hashed
                    // mode when none is given.
                    stateBuilder.Append(card.GetHash());
                }

                else
                {
                    if ( !card.open )
                    {
                        // The '?' prefix marks a face-down card, which makes its token three
                        // characters long.
                        stateBuilder.Append('?');
                    }
                    
                    stateBuilder.Append( card.GetNotation() );
                }

                // Determine whether or not to encode the next card hash.
                if ( ++cardForwarder < stack.Count )
                {
                    // Format: ","
                    stateBuilder.Append(",");
                }

            }

            // An empty stack writes "EMPTY" so the line still splits into two sections on load.
            if ( stack.Count == 0 )
            {
                stateBuilder.Append( "EMPTY" );
            }

            stateBuilder.AppendLine();

            cardForwarder = 0;
        }
        
        return stateBuilder.ToString();
    }
}
