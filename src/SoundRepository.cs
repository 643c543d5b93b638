/*
 * Hands the inspector's list of sound effect clips to the SoundManager singleton on Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundRepository : MonoBehaviour
{
    public List<AudioClip> soundEffectList;

    void Awake()
    {
        SoundManager.Instance.RegisterSoundRepository(soundEffectList);
    }
}
