using UnityEngine;


/// <summary>
/// Евил действие.
/// </summary>
public class Curse : Act
{
    /// <summary>
    /// Adds no behaviour of its own and relies entirely on the base Act members.
    /// </summary>
    void Start()
    {
    }
}
