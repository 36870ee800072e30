/*
 * Plays effect clips by index through one audio source. The static PlayEffect passes to the
 * component found on an object named SoundEffects and does nothing until a Start call has found
 * it.
 */
using UnityEngine;

public class SoundEffectsComponent : MonoBehaviour
{

    private static SoundEffectsComponent instance;
    [SerializeField]
    AudioSource source;
    [SerializeField]
    AudioClip[] clips;
    private bool playSounds = true;

    private static SoundEffectsComponent GetSoundEffects()
    {
        GameObject s = GameObject.Find( "SoundEffects" );

        if ( !s )
        {
            return null;
        }

        return s.GetComponent<SoundEffectsComponent>();
    }

    void Start ()
    {
        instance = GetSoundEffects();    
    }

    public void Play( int effect)
    {
        if ( !playSounds ) return;

        // The enum value is used directly as the clips index, so enum order must match the array.
        // Empty slots are skipped.
        var clip = clips[effect];

        if( clip != null )
        {
            source.PlayOneShot( clips[effect] );
        }
    }

    public static void PlayEffect( SoundEffect effect )
    {
        if ( !instance ) return;
        instance.Play( (int) effect );
    }
}
