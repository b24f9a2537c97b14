/*
 * Serializable audio entries (id, path, clip, concurrent-play limit) grouped into an asset that
 * serves as the audio config table.
 */
using UnityEngine;

[System.Serializable]
public class AudioResourceElement
{
    public string id;
    public string path;
    public int order;
    public AudioClip audioClip;
    public int maxTrack = 5;
}

public class AudioResourceDic : ScriptableObject
{
    public AudioResourceElement[] audios;
}
