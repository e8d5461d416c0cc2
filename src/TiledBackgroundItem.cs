/*
 * Scrolls a renderer's texture horizontally at a set speed by advancing a wrapped offset each
 * frame. When the app resumes or regains focus it replaces its material instance with a fresh copy
 * of the shared material, keeping the offset timer.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class TiledBackgroundItem : MonoBehaviour
{
    [SerializeField] private float speedCurrent;

    private float timer;
    private Material material;

    public void SetSpeed(float speed)
    {
        speedCurrent = speed;
    }

    void Update()
    {
        // Wraps into [0, 10); at speed 3.4 it wraps about every 2.9 seconds, and a texture that
        // repeats once per unit shows no jump.
        timer = Mathf.Repeat(timer + Time.deltaTime * speedCurrent, 10f);
        material.mainTextureOffset = new Vector2(timer, 0);
    }

    private void Awake()
    {
        timer = 0;
        // Renderer.material returns a per-renderer instance, so the offset does not touch the
        // shared material.
        material = GetComponent<Renderer>().material;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus) return;

        Renderer renderer = GetComponent<Renderer>();

        // The old instance is destroyed before the new copy is assigned, so instances do not pile
        // up on each resume.
        Destroy(material);
        material = new Material(renderer.sharedMaterial);
        material.mainTexture = renderer.sharedMaterial.mainTexture;
        renderer.material = material;
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus) return;

        Renderer renderer = GetComponent<Renderer>();

        Destroy(material);
        material = new Material(renderer.sharedMaterial);
        material.mainTexture = renderer.sharedMaterial.mainTexture;
        renderer.material = material;
    }
}
