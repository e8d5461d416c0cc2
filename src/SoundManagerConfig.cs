/*
 * Maps EnumSound values to IDs made of the enum type's full name, a slash and the value name. On
 * Awake it loads a clip from Resources at that same path for each value and registers it with
 * SoundManager; missing clips are logged and skipped.
 */
using System;
using GaltaNo.Sound;
using UnityEngine;

public class SoundManagerConfig : MonoBehaviour
{
    private const int GAME_AMBIENT_SCORE = 2;

    public static string GetSoundID(EnumSound sound)
    {
        return sound.GetType() + "/" + sound;
    }

    public static string GetGameAmbient(int score)
    {
        // Scores above 2 get the high ambient track; 2 or less get the low one.
        if(score > GAME_AMBIENT_SCORE)
        {
            return GetSoundID(EnumSound.BackgroundGameHigh);
        }
        else
        {
            return GetSoundID(EnumSound.BackgroundGameLow);
        }
    }

    private void Awake()
    {
        foreach (EnumSound sound in Enum.GetValues(typeof (EnumSound)))
        {
            string id = GetSoundID(sound);
            AudioClip clip = Resources.Load<AudioClip>(GetSoundID(sound));
            if (clip == null)
            {
                Debug.LogWarning("Sound(" + id + ") not found in Resources");
                continue;
            }
            SoundManager.AddSound(id, clip);
        }
    }
}
