using System;
using UnityEngine;

/// <summary>
/// Turns a device's input into moves: left, right and down, raised as events a listener
/// subscribes to.
/// </summary>
public abstract class InputController : MonoBehaviour {
    public event Action Left;
    public event Action Right;
    public event Action Down;

    protected void OnLeft() {
        Left?.Invoke();
    }

    protected void OnRight() {
        Right?.Invoke();
    }

    protected void OnDown() {
        Down?.Invoke();
    }
}
