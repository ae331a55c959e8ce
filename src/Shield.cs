/*
 * Applies itself at once in PreAction, with no target prompt, and CheckShieldResistance decides by
 * the shield's own power field whether an incoming Good or Bad act is resisted.
 */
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
	/// Any act type other than Good or Bad falls through to false.
	/// </summary>
	public override bool CheckShieldResistance(Act forceAction, int power)
	{
		// The top power, 3, blocks every time; lower power blocks by chance.
		if ((forceAction.typeAct==TypeAct.Good || forceAction.typeAct == TypeAct.Bad) && this.power > 2)
			return true;
		if ((forceAction.typeAct==TypeAct.Good || forceAction.typeAct == TypeAct.Bad) && this.power == 2)
		{
			// Power 2 blocks 75%, power 1 blocks 50%, power 0 blocks 25%.
			if(Random.value > .25f)
				return true;
		}
		else if ((forceAction.typeAct==TypeAct.Good || forceAction.typeAct == TypeAct.Bad) && this.power == 1)
		{
			if(Random.value > .5f)
				return true;
		}
		else if ((forceAction.typeAct==TypeAct.Good || forceAction.typeAct == TypeAct.Bad) && this.power <=0 )
			if(Random.value > .75f)
				return true;
				
		// Also reached when a chance roll fails.
		return false;
	}
}
