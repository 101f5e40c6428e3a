using System;
using UnityEngine;

/// <summary>
/// A readme asset to be placed in the folder with the documentation to be viewed via the inspector
/// </summary>
public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;

    /// <summary>
    /// Each section may carry a heading, body text and an optional link shown in the inspector.
    /// </summary>
    public Section[] sections;

    /// <summary>
    /// Flag kept with the asset for whatever inspector code reads it.
    /// </summary>
    public bool loadedLayout;

    [Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}
