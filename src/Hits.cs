/*
 * Instance is whichever Hits woke last, and it caches its Animator. Each animation method fires a
 * trigger by a precomputed id. AnimateHit sets the text before firing Hit.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The streak counter: the hits text, the slider of the time left, and its animations.
/// </summary>
public class Hits : MonoBehaviour
{
    public static Hits Instance { get; private set; }

    public Text hitsText;
    public Slider timeSlider;

    private Animator animator;
    /// <summary>
    /// Hashed once per instance, so each call passes an int id instead of a name.
    /// </summary>
    private int appearAnimation = Animator.StringToHash("Appear");
    private int disappearAnimation = Animator.StringToHash("Disappear");
    private int hitAnimation = Animator.StringToHash("Hit");

    void Awake()
    {
        Instance = this;
        animator = GetComponent<Animator>();
    }

    public void AppearAnimation()
    {
        animator.SetTrigger(appearAnimation);
    }

    public void DisappearAnimation()
    {
        animator.SetTrigger(disappearAnimation);
    }

    public void AnimateHit(string hits)
    {
        hitsText.text = hits;
        animator.SetTrigger(hitAnimation);
    }

    public void UpdateSlider(float value)
    {
        timeSlider.value = value;
    }
}
