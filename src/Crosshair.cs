/*
 * Turns the crosshair and its dot red when DetectTargets gets true and back to white when it gets
 * false, so the caller alone decides when a target counts as detected.
 */
using UnityEngine;
using UnityEngine.UI;

public class Crosshair : MonoBehaviour {

    public Image dot;
    public Image crosshair;
    public Color dotHighlightColour;
    public LayerMask targetMask;

    public void DetectTargets(bool value) {
        if (value)
        {
            dot.color = new Color(255, 0, 0, 100);
            crosshair.color = new Color(255, 0, 0, 100);

        }
        else
        {
            dot.color = Color.white;
            crosshair.color = Color.white;

        }

    }
}
