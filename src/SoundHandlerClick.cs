/*
 * Plays the click sound picked in the inspector, using SoundManagerConfig's ID mapping.
 */
using GaltaNo.Sound;
using UnityEngine;

public class SoundHandlerClick : global::GaltaNo.Sound.SoundHandlerClick
{
    [SerializeField]
    private EnumSound sound;


    protected override string soundID { get { return SoundManagerConfig.GetSoundID(sound); }}
}
