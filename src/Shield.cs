using UnityEngine;

public class Shield : Act
{
	void Start()
	{

	}

	

	public override void PreAction()
	{
		PlayersPanel.Instance.ActionToPlayer = this;
		DoActionAndShowSFX(false);	
		GameInfo.Instance.ApplyAction(this);
	}

	/// <summary>
	/// Only Good and Bad actions can be blocked; all others pass through.
	/// </summary>
	public override bool CheckShieldResistance(Act forceAction, int power)
	{
		// Power above 3 blocks every time; lower power blocks by chance.
		if ((forceAction.typeAct==TypeAct.Good || forceAction.typeAct == TypeAct.Bad) && this.power > 3)
			return true;
		if ((forceAction.typeAct==TypeAct.Good || forceAction.typeAct == TypeAct.Bad) && this.power == 3)
		{
			// Power 3 blocks 25%, power 2 blocks 50%, power 1 or less blocks 75%.
			if(Random.value > .75f)
				return true;
		}
		else if ((forceAction.typeAct==TypeAct.Good || forceAction.typeAct == TypeAct.Bad) && this.power == 2)
		{
			if(Random.value > .5f)
				return true;
		}
		else if ((forceAction.typeAct==TypeAct.Good || forceAction.typeAct == TypeAct.Bad) && this.power <=1 )
			if(Random.value > .25f)
				return true;
				
		return false;
	}
}
