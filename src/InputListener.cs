/*
 * Implementers receive drag, tap, rotation, cycle and no-input callbacks, each passing the
 * GameObject concerned.
 */
using UnityEngine;

public interface InputListener {
	void OnDragStart (GameObject obj);
	void OnDragUpdate (GameObject obj);
	void OnDragComplete (GameObject obj);
	void OnTap(GameObject obj);
	void OnDragRotationComplete (GameObject obj);
	void OnCycleComplete (GameObject obj);
	void OnNothing (GameObject obj);

}
