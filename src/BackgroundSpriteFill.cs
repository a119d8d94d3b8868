using UnityEngine;

/// <summary>
/// Stretches the background sprite so it exactly covers the main orthographic camera's view,
/// regardless of screen aspect ratio.
/// </summary>
public class BackgroundSpriteFill : MonoBehaviour
{
    private void Start()
    {
        // Grab reference to the Sprite Renderer
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        // Make sure we can get the Sprite Renderer, otherwise nothing will happen
        if (spriteRenderer == null) return;

        // Reset the scale of the Background
        transform.localScale = new Vector3(1, 1, 1);
        // Get the the x and y size of the Sprite
        float spriteWidth = spriteRenderer.sprite.bounds.size.x;
        float spriteHeight = spriteRenderer.sprite.bounds.size.y;

        // Get height of the WorldSpace Camera
        float worldHeight = Camera.main.orthographicSize * 2f;
        // Get the width of the WorldSpace Camera
        float worldWidth = worldHeight / Screen.height * Screen.width;
        // Set the Sprite to the new scale
        transform.localScale = new Vector2(worldWidth / spriteWidth, worldHeight / spriteHeight);
    }
}
