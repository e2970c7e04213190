using UnityEngine;

/// <summary>
/// Is mainly for counting correct ingredients used by player, probably needs more work
/// </summary>
public enum ItemStates {
	/// <summary>
	/// NOTUSED is zero, so a default value means the item is unused.
	/// </summary>
	NOTUSED,
	USED_CORRECT,
	USED_WRONG
};
