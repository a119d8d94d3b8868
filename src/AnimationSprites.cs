using UnityEngine;

/// <summary>
/// Cycles a dude's SpriteRenderer through the frames of its current animation: idle, walk or
/// bored, one frame every frameTime seconds.
/// </summary>
public class AnimationSprites : MonoBehaviour
{
    public Sprite[] idle;
    public Sprite[] walk;
    public Sprite[] bored;
    public float frameTime = 0.15f;

    private Sprite[] current;
    private int frame;
    private float timer;

    void Start()
    {
        if (current == null) Play(idle);
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= frameTime)
        {
            timer -= frameTime;
            frame = (frame + 1) % current.Length;
            GetComponent<SpriteRenderer>().sprite = current[frame];
        }
    }

    /// <summary>
    /// Switches between idle and walk.
    /// </summary>
    public void ToggleWalk()
    {
        Play(current == walk ? idle : walk);
    }

    public void Bored()
    {
        Play(bored);
    }

    private void Play(Sprite[] frames)
    {
        current = frames;
        frame = 0;
        timer = 0f;
        GetComponent<SpriteRenderer>().sprite = current[0];
    }
}
