using UnityEngine;

/// <summary>
/// Derives from Act; Start does nothing, so no money moves when this starts.
/// </summary>
public class GiveMoney : Act {
	// Use this for initialization
	void Start () {
		
	}
}
