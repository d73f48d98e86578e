/*
 * Crosshair component that hides its own GameObject when it starts.
 */
using UnityEngine;

public class MainCrossHair : MonoBehaviour
{

	public LayerMask targetMask;
	public SpriteRenderer dot;
	public Color dotHighlightColour;
	Color originalDotColour;


	void Start()
	{
		// Start runs only once, so later reactivation keeps it shown.
		gameObject.SetActive(false);
	}


}
