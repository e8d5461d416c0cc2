/*
 * Swaps the sprite on this object's Image between state1 and state2, waiting periodInSeconds
 * between swaps, for as long as the component stays enabled. When imageState1 is assigned, the two
 * extra images are shown and hidden in step with the sprite. OnEnable starts the loop and
 * OnDisable stops it, so each re-enable starts again from state1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ButtonLoopAnimation : MonoBehaviour
{

	#region Inspector Properties

	[SerializeField]
	private float periodInSeconds;

	[SerializeField]
	private Sprite state1;

	[SerializeField]
	private Sprite state2;

	[SerializeField]
	private Image imageState1;

	[SerializeField]
	private Image imageState2;

	#endregion

	#region Properties

	private Image Image;

    #endregion


    private Coroutine buttonAnimation;

	private void OnEnable()
	{
		buttonAnimation = StartCoroutine(Animation());
	}

	private IEnumerator Animation()
	{
		Image = GetComponent<Image>();

		while (true)
		{
			Image.sprite = state1;
		    // Only imageState1 is checked, so whenever it is assigned imageState2 must be assigned
		    // as well.
		    if (imageState1 != null)
		    {
		        imageState1.gameObject.SetActive(true);
                imageState2.gameObject.SetActive(false);
		    }
		    
			yield return new WaitForSeconds(periodInSeconds);
			Image.sprite = state2;
		    if (imageState1 != null)
		    {
		        imageState1.gameObject.SetActive(false);
                imageState2.gameObject.SetActive(true);
		    }
			yield return new WaitForSeconds(periodInSeconds);
		}
	}

	private void OnDisable()
	{
		if (buttonAnimation != null)
		{
			StopCoroutine(buttonAnimation);
			buttonAnimation = null;
		}
	}

}
