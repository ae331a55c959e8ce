/*
 * Serializable player record holding name, ID, level, karma and avatar bytes; the Texture2D avatar
 * itself is left out of serialization.
 */
using UnityEngine;
[System.Serializable]
public class BingoPlayer {

	[System.NonSerialized]
	public Texture2D Avatar;
	[SerializeField]	public byte[] bt_Avatar;
	[SerializeField]	public string Name;
	[SerializeField]	public string ID;
	[SerializeField]	public int Level;
    [SerializeField] public int Karma;

	void Start () 
	{
	
	}
}
