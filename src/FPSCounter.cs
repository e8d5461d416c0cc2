/*
 * Measures frames per second over windows of at least one second and, when show is set, draws the
 * last value as an on-screen label.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour {

	[SerializeField]
  private bool show;
  [SerializeField]
  private GUIStyle guiStyle;

  private float counter;
  private int frames;
  private int fps;
  void Update()
  {
      counter += Time.deltaTime;
      frames ++;
      if (counter >= 1)
      {
          // Example: 58 frames in 1.02 s give 56.86, which the int cast truncates to 56.
          fps = (int)(frames / counter);
          counter = 0;
          frames = 0;
      }
  }

  void OnGUI()
  {
      if (show)
      {
          GUI.Label(new Rect(20,200,200,50), "FPS: "+fps, guiStyle);
      }
  }
}
