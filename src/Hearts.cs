/*
 * Plays heart animations on the HUD as the player is hurt or healed. Awake subscribes to the
 * player's damage event and takes the hearts from the first three children in reverse order, and
 * the damage handler picks a heart by the health left. Scales are zeroed on both enable and
 * disable.
 */
using UnityEngine;

public class Hearts : MonoBehaviour
{

    Player player;
    Animator heart1Animator;
    Animator heart2Animator;
    Animator heart3Animator;
    /// <summary>
    /// Holds whichever Hearts ran Awake last, since Awake makes no duplicate check.
    /// </summary>
    private static Hearts _instance;
    public static Hearts Instance
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// Hashed once so that each SetTrigger call skips a string lookup.
    /// </summary>
    private int receiveDamage = Animator.StringToHash("ReceiveDamage");
    private int recoverHealth = Animator.StringToHash("RecoverHealth");

    Transform heart3, heart2, heart1;

    void Awake()
    {
        _instance = this;


        player = FindObjectOfType<Player>();
        player.OnTakeDamage += OnTakeDamage;

        heart3 = transform.GetChild(0);
        heart2 = transform.GetChild(1);
        heart1 = transform.GetChild(2);

        heart3Animator = heart3.GetComponent<Animator>();
        heart2Animator = heart2.GetComponent<Animator>();
        heart1Animator = heart1.GetComponent<Animator>();
    }

    void OnEnable()
    {
        heart3.localScale = Vector3.zero;
        heart2.localScale = Vector3.zero;
        heart1.localScale = Vector3.zero;
    }

    void OnDisable()
    {
        heart3.localScale = Vector3.zero;
        heart2.localScale = Vector3.zero;
        heart1.localScale = Vector3.zero;
    }

    void OnTakeDamage()
    {
        // Health is read when the damage event fires: 2 plays the third heart's damage animation
        // and 1 plays the second's. Any other value, including 0, triggers nothing.
        if (player.Health == 2)
        {
            heart3Animator.SetTrigger(receiveDamage);
        }
        if (player.Health == 1)
        {
            heart2Animator.SetTrigger(receiveDamage);
        }
    }

    public void HealthRecovered()
    {
        // Triggers recovery on all three hearts, however much health was lost.
        heart3Animator.SetTrigger(recoverHealth);
        heart2Animator.SetTrigger(recoverHealth);
        heart1Animator.SetTrigger(recoverHealth);
    }
}
