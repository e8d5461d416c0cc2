/*
 * Scrolls a background by raising a shader "_Offset" value each frame at a speed set by the
 * gameplay speed, a booster override or a base value. The material is the Cloud renderer's shared
 * material, so every renderer using that material scrolls with it.
 */
using UnityEngine;

public class TileBackground : MonoBehaviour
{
    const float baseSpeed = 0.34f;

    [SerializeField]
    SpriteRenderer Cloud;

    [SerializeField]
    SpriteRenderer Wall;

    [SerializeField]
	SpriteRenderer Ground;
	
    [SerializeField]
	SpriteRenderer Lava;

    [SerializeField]
    float currentSpeed = baseSpeed;

    float timer;
    Material material;

    int propertyID;

    /// <summary>
    /// Gameplay speed is scaled by 0.01; a speed of 34 gives 0.34, the same as the base speed.
    /// </summary>
    public void OnSetSpeed(float speed)
    {
        currentSpeed = speed * 0.01f;
    }

    public void ActivateBoosterSpeed()
    {
        currentSpeed = 1.5f;
    }

    public void ResetSpeed()
    {
        currentSpeed = baseSpeed;
    }

    void Update ()
    {
        // Offset grows without a limit, so the shader has to wrap it for the texture to tile.
        timer += Time.deltaTime * currentSpeed;

        material.SetFloat(propertyID, timer);
    }

    /// <summary>
    /// Awake runs before the first Update, so material and propertyID are set before Update writes
    /// the offset.
    /// </summary>
    private void Awake()
    {
        material = Cloud.sharedMaterial;
        propertyID = Shader.PropertyToID("_Offset");
    }
}
