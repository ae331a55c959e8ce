using UnityEngine;

/// <summary>
/// Derives from Act; its Start is empty, so this adds no behaviour of its own.
/// </summary>
public class Fast : Act {

	// Use this for initialization
	void Start () {
	}
}
