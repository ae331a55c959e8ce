using UnityEngine;

public class Knight : Act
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
	/// Good is always blocked; Bad and Evel need the top power, 3.
	/// </summary>
	public override bool CheckShieldResistance(Act forceAction, int power)
	{
		if (forceAction.typeAct == TypeAct.Good)
				return true;
		if (forceAction.typeAct == TypeAct.Bad && (this.power > 2))
			return true;
		if (forceAction.typeAct ==  TypeAct.Evel && this.power > 2)
			return true;
		
		// Any other action type is never blocked by this shield.
		return false;
	}
}
