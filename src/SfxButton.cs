/*
 * Switches sound effects between two audio mixer snapshots, keeps the choice in PlayerPrefs and
 * shows the matching icon.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SfxButton : MonoBehaviour {
    public Image icon;
    public State sfxOn;
    public State sfxOff;

    static bool IsOn {
        // A missing key reads as 1, so effects start switched on.
        get => PlayerPrefs.GetInt("Sfx", 1) == 1;
        set => PlayerPrefs.SetInt("Sfx", value ? 1 : 0);
    }

    void Start() {
        UpdateState();
    }

    public void ChangeState() {
        IsOn = !IsOn;
        UpdateState();
    }

    void UpdateState() {
        var state = IsOn ? sfxOn : sfxOff;
        // A transition time of zero switches the mixer at once.
        state.snapshot.TransitionTo(0);
        if (icon) {
            icon.sprite = state.sprite;
        }
    }

    [Serializable]
    public class State {
        public AudioMixerSnapshot snapshot;
        public Sprite sprite;
    }
}
