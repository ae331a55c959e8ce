/*
 * PreAction hands this act to the players panel; Affect picks one of three outcomes at random.
 */
using UnityEngine;

public class Gift : Act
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
		// Two separate draws: coins 65%, power about 22.75%, XP change about 12.25%.
		if(Random.value > .35f)
			GiveCoins(PlayersPanel.Instance.gameObject, 3);
		else if(Random.value > .35f)
			GivePower(PlayersPanel.Instance.gameObject, .1f);
		else 
		{
		 	// Level below 5 takes 5 XP; otherwise gives Lvl XP.
		 	if (GameInfo.Instance.Lvl < 5)
		 		TakeXP(PlayersPanel.Instance.gameObject, 5);
			else 
				GiveXP(PlayersPanel.Instance.gameObject, GameInfo.Instance.Lvl);
		}
		
		Debug.Log("Recive override action " + NameEN);
	}
}
