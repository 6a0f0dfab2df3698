/*
 * Serializable pairing of an AudioId with an AudioClip, editable in the inspector.
 */
using System;
using UnityEngine;
using JalveTia.Util;

[Serializable]
public class AudioClipInfo
{
    public AudioId id;
    public AudioClip clip;
}
