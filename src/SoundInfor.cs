/*
 * Pairs a clip with a volume; the Range attribute limits only the inspector slider to 0–1.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundInfor
{
    public AudioClip Clip;
    [Range(0f, 1f)] public float Volume = 1f;
}
