/*
 * A hold button that turns the player around. In the Level4 and Level5 scenes it stays active and
 * hides its sibling Turn; in other scenes it deactivates itself and hides its sibling
 * TouchPadButton. Each press rotates the player 180 degrees about the Y axis and makes the child
 * background opaque. A release or a disable makes the background transparent again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MyButton : MonoBehaviour,  IPointerDownHandler, IPointerUpHandler
{
    private Transform         playerTransform;
    private Image             backgroundImage;
    private Color             originalColor;
    private bool              isScene4;
    private bool              isScene5;
    private PointerEventData  onLastEventData;

    private void Awake()
    {
        //the active level name
        string level = SceneManager.GetActiveScene().name;
        isScene4 = level.Equals("Level4");
        isScene5 = level.Equals("Level5");

        if (isScene4 == true || isScene5 == true)
        {
            gameObject.SetActive(true);
            transform.parent.FindChild("Turn").gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
            transform.parent.FindChild("TouchPadButton").gameObject.SetActive(false);
        }

        // Requires a Player in the scene and an Image on child 0, whose alpha starts at 0.
        playerTransform = FindObjectOfType<Player>().gameObject.transform;
        backgroundImage = transform.GetChild(0).GetComponent<Image>();
        originalColor   = backgroundImage.color;
        backgroundImage.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0f);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        onLastEventData = eventData;
        backgroundImage.color = new Color(originalColor.r, originalColor.g, originalColor.b, 1f);
        playerTransform.Rotate(0, 180, 0);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        backgroundImage.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0f);
    }

    private void OnDisable()
    {
        // A button disabled mid-press receives no pointer-up event, so the last press is replayed
        // as a release to clear the highlight.
        if (onLastEventData != null)
        {
            OnPointerUp(onLastEventData);
        }
    }

}
