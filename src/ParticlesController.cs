/*
 * Shows or hides the coin particle effect by toggling its camera and layer objects and playing or
 * stopping the system.
 */
using UnityEngine;

public class ParticlesController : MonoBehaviour
{
    [SerializeField] private ParticleSystem coinsParticles;
    [SerializeField] private GameObject particlesCamera;
    [SerializeField] private GameObject particlesLayer;

    public void ShowParticles()
    {
        particlesCamera.SetActive(true);
        particlesLayer.SetActive(true);
        coinsParticles.Play();
    }

    public void HideParticles()
    {
        particlesCamera.SetActive(false);
        particlesLayer.SetActive(false);
        // Clearing before stopping removes the particles already alive instead of letting them
        // finish.
        coinsParticles.Clear();
        coinsParticles.Stop();
    }
}
