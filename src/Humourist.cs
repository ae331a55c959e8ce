/*
 * PreAction hands this act to the players panel if present; Affect passes PrizeXP[power] to
 * GiveXP.
 */
using UnityEngine;

public class Humourist : Act
{
	// Use this for initialization
	void Start()
	{
	} 

	

	public override void PreAction()
	{
		if (PlayersPanel.Instance)
		{
			PlayersPanel.Instance.PleaseChoosePlayerForAction(this);
		}
	}
	
	
	public override void Affect(int power, string IDPlayer)
	{
		base.Affect(power, IDPlayer);
		// power must be a valid PrizeXP index.
		GiveXP(PowerPanel.Instance.gameObject, PrizeXP[power]);
		
		Debug.Log("Recive override action " + NameEN);
	}
}
