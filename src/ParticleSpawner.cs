/*
 * Attaches a particle effect under this object at local zero with unit scale. It loads the effect
 * from Resources under VFX/Effects/ when pathToLoadFile is set and otherwise uses the assigned
 * one.
 */
using UnityEngine;

public class ParticleSpawner : MonoBehaviour
{
	public string pathToLoadFile;
	public GameObject particleEffectToSpawn;

	private string basePathToLoad = "VFX/Effects/";

	void Start ()
	{
		if (!string.IsNullOrEmpty(pathToLoadFile))
		{
			particleEffectToSpawn = InGameManager.Instance().GameInstantiate((GameObject)Resources.Load(basePathToLoad + pathToLoadFile));
		}

		particleEffectToSpawn.transform.parent = gameObject.transform;
		particleEffectToSpawn.transform.localPosition = Vector3.zero;
		particleEffectToSpawn.transform.localScale = Vector3.one;
	}
}
