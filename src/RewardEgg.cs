/*
 * Shows a reward egg and its crack stages. Init chooses the egg sprite and crack set by egg type,
 * picking a random sprite for simple and special eggs, and hides the crack image. Crack then shows
 * one crack sprite, shakes the egg and plays a crack sound, so Init must run first to set the
 * crack set.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardEgg : MonoBehaviour
{
    [SerializeField] private Animator animator;

    [SerializeField] private Sprite goldenEgg;
    [SerializeField] private Sprite[] simpleEggs;
    [SerializeField] private Sprite[] specialEggs;

    [SerializeField] private Sprite[] simpleEggsCracks;
    [SerializeField] private Sprite[] specialEggsCracks;
    [SerializeField] private Sprite[] goldenEggsCracks;
    
    [SerializeField] private Image egg;
    [SerializeField] private Image crack;
    
    [SerializeField] private Shaker shaker;
    
    private Sprite[] currentCracks;
    
    public void Init(EggsTypes eggType)
    {
        crack.gameObject.SetActive(false);
        crack.sprite = new Sprite();
        
        // Simple and Special pick randomly from their arrays; any other type gets the golden egg.
        if (eggType == EggsTypes.Simple)
        {
            currentCracks = simpleEggsCracks;
            egg.sprite = simpleEggs[Random.Range(0, simpleEggs.Length)];
        } else if (eggType == EggsTypes.Special)
        {
            egg.sprite = specialEggs[Random.Range(0, specialEggs.Length)];
            currentCracks = specialEggsCracks;
        }
        else
        {
            egg.sprite = goldenEgg;
            currentCracks = goldenEggsCracks;
        }
    }

    /// <summary>
    /// crackNumber is a zero-based index: with three crack sprites, 0 to 2 are shown and 3 or more
    /// are ignored.
    /// </summary>
    public void Crack(int crackNumber)
    {
        if (crackNumber > currentCracks.Length - 1)
            return;
        
        crack.gameObject.SetActive(true);
        shaker.StartShaking();
        crack.sprite = currentCracks[crackNumber];
        
        GaltaNo.Sound.SoundManager.PlaySound(SoundManagerConfig.GetSoundID(EnumSound.EggCrack));
    }
}
