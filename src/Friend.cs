/*
 * PreAction hands this act to the players panel if present; Affect calls GivePower.
 */
using UnityEngine;

public class Friend : Act
{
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
		// power must be a valid PrizePower index.
		GivePower(PowerPanel.Instance.gameObject, PrizePower[power]);
	}
}
