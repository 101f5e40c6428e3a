/*
 * Tags a spell target with its Type and forwards Click calls to Clicked listeners.
 */
using System;
using UnityEngine;

public class Seed : MonoBehaviour
{
    public enum Type
    {
        BRIDGE,
        CAGE
    }

    public Type seedType;

    public event Action Clicked;
    public void Click()
    {
        Clicked?.Invoke();
    }
}
