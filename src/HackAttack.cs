using UnityEngine;

/// <summary>
/// Defines no overrides, so all behaviour comes from Act.
/// </summary>
public class HackAttack : Act
{
	// Use this for initialization
	void Start()
	{
 
	}
}
