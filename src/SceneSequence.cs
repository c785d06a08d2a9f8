/*
 * Serializable data for one timed step: subtitles, voice, music and camera position.
 */
using UnityEngine;

[System.Serializable]
public class SceneSequence {

    public float seqLength;

    public string subTitles = "";

    public AudioClip voice;
    public AudioClip music;

    public Vector3 camLocation;

    public GUIText textGUI;

}
