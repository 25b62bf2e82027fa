/*
 * Names five connector kinds: Void, Number, Vector, Bool and Object.
 */
using UnityEngine;

public enum ConnectorTypes {
	Void,
	Number,
	Vector,
	Bool,
	Object
}
