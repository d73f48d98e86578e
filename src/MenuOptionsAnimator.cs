/*
 * Runs this object's Animator only while the container is active, checked each frame, and on
 * unscaled time so it keeps animating while Time.timeScale is 0.
 */
using UnityEngine;

public class MenuOptionsAnimator : MonoBehaviour
{
    public GameObject container;
    private Animator animator;

    private void Start()
    {
        animator = GetComponent<Animator>();
        animator.enabled = false;
        animator.updateMode = AnimatorUpdateMode.UnscaledTime;
    }

    private void Update()
    {
        if (container.activeSelf == true)
        {
            animator.enabled = true;
        }
        else
        {
            animator.enabled = false;
        }
    }
}
