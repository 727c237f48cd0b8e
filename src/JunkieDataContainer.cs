/*
 * Returns the serialized junkie data itself, so callers share one instance unless they clone it.
 */
using UnityEngine;

public class JunkieDataContainer : DataContainer<CharacterData> {

	[SerializeField] private JunkieData junkie;
    
	public override CharacterData GetData() {
		return junkie;
	}
}
