/*
 * Bit flags for the allowed movement axes; Both sets both the Horizontal and Vertical bits.
 */
using UnityEngine;

namespace CnControls{

	[System.Flags]
	public enum ControlMovementDirection{
		Horizontal = (1 << 0),
		Vertical = (1 << 1),
		Both = Horizontal|Vertical
	};
}
