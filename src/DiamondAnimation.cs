using UnityEngine;
using UnityEngine.UI;

public class DiamondAnimation : MonoBehaviour 
{
    public static DiamondAnimation Instance { get; private set; }

    private int startAnimation = Animator.StringToHash("StartAnimation");

    private Animator diamondAnimator;

    private int diamonds;
    public Text diamondText;

    // Use this for initialization
    void Awake ()
    {
        Instance = this;
        diamondAnimator = GetComponent<Animator>();
    }

    void Start ()
    {
        // Search diamonds in save manager;
        diamonds = SaveAndLoadManager.Instance.Diamonds;
        diamondText.text = diamonds.ToString();
    }
	
    // Update diamonds text when it's detected end animation in animator
    public void SetDiamondText()
    {
        diamondText.text = diamonds.ToString();
        AudioManager.Instance.PlaySound2D("Diamond", 0.5f);
    }

    // Start animation
    public void StartAnimation()
    {
        // The count rises at once, but the text only shows it when the animator calls
        // SetDiamondText at the end of the animation.
        diamonds++;
        diamondAnimator.SetTrigger(startAnimation);
    }

    // Save diamonds variables
    private void OnDestroy()
    {
        // The running count reaches the save manager only here, when this object is destroyed.
        SaveAndLoadManager.Instance.Diamonds = diamonds;
    }
}
