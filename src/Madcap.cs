/*
 * PreAction hands this act to the players panel if present; Affect passes both the PrizePower and
 * PrizeCoins entries for power.
 */
using UnityEngine;

public class Madcap : Act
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
		// power must index both arrays.
		GivePower(PowerPanel.Instance.gameObject, PrizePower[power]);
		GiveCoins(PowerPanel.Instance.gameObject, PrizeCoins[power]);
		Debug.Log("Recive override action " + NameEN);
	}
}
