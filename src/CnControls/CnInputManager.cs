using System.Collections.Generic;
using UnityEngine;

namespace CnControls {
	/// <summary>
	/// Axes read by name: a registered VirtualAxis gives its Value, any other name the input axis.
	/// </summary>
	public static class CnInputManager {
		static Dictionary<string, VirtualAxis> virtualAxes = new Dictionary<string, VirtualAxis>();

		public static void RegisterVirtualAxis(VirtualAxis axis) {
			virtualAxes[axis.Name] = axis;
		}

		public static void UnregisterVirtualAxis(VirtualAxis axis) {
			VirtualAxis registered;
			if (virtualAxes.TryGetValue(axis.Name, out registered) && registered == axis) {
				virtualAxes.Remove(axis.Name);
			}
		}

		public static float GetAxisRaw(string axisName) {
			VirtualAxis axis;
			if (virtualAxes.TryGetValue(axisName, out axis)) {
				return axis.Value;
			}
			return Input.GetAxisRaw(axisName);
		}
	}
}
