/*
 * Implementers supply SetUniqueAndIndestructible, the single member of this interface.
 */
using UnityEngine;

public interface IUnique {
	void SetUniqueAndIndestructible ();
}
