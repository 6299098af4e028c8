/*
 * Pairs a component type name with the Tunnel that an object leaves through; Tunnel compares the
 * name against each component's full type name.
 */
using System;

	[Serializable]
	public class ExitPolicy {
		public string _triggingType;
		public Tunnel _exit;

		public string triggingType {
			get {
				return _triggingType;
			}
			set {
				_triggingType = value;
			}
		}

		public Tunnel exit {
			get {
				return _exit;
			}
			set {
				_exit = value;
			}
		}
	}
