/*
 * Shows a single digit by setting its Image sprite to an entry of the array given to Init. Init
 * must run before Show.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]

public class CountersNumber : MonoBehaviour
{
    private Image numberImage;
    private Sprite[] numbersImages;

    public void Init(Sprite[] numbersImages)
    {
        numberImage = GetComponent<Image>();
        this.numbersImages = numbersImages;
    }
	
	public void Show(int number)
    {
        SetState(number);
    }

    private void SetState(int number)
    {
        // The number is used directly as an index, so it must lie between 0 and the array length
        // minus one.
        numberImage.sprite = numbersImages[number];
    }
}
