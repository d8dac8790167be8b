using UnityEngine;

// A sound AudioManager keeps by name: its clip, volume and the effect source it plays on.
public class Audio
{
    public AudioClip clip;
    public float volume;
    public int priority;
}
