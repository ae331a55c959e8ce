using UnityEngine;

/// <summary>
/// Действие Фриз.
/// </summary>
public class Freeze : Act 
{
	/// <summary>
	/// Adds no behaviour of its own and uses the base Act methods unchanged.
	/// </summary>
	void Start () 
    {
       
    }
}
