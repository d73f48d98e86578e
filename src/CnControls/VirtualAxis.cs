/*
 * Holds a named axis and its current float value.
 */
namespace CnControls {
	public class VirtualAxis {
		public VirtualAxis(string name) {
			Name = name;
		}

		public string Name { get; set; }
		public float Value { get; set; }
	}
}
