/*
 * Data-only component that tags a pooled object with an identifier and a despawn flag.
 */
using NaughtyAttributes;
using UnityEngine;

public class LeanIdentifiExecutable : MonoBehaviour
{
	[ReadOnly]
	public string Identifi;

	public bool IsCollectDespawn;
}
