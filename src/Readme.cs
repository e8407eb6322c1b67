/*
 * Asset holding an icon, a title and linked text sections; Section is serializable so Unity stores
 * the array.
 */
using UnityEngine;

public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;

    public Section[] sections;

    public bool loadedLayout;

    [System.Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}
