using UnityEngine;
using com.ootii.Messages;
using System.Collections.Generic;
public class GameInfo : MonoBehaviour 
{
	#region Initialization

	public static GameInfo Instance { get; private set; }
	// Use this for initialization
	void Start ()
	{
		// The object survives scene loads. Name is reset to empty each time Start runs.
		DontDestroyOnLoad (this);
		Instance=this;
		Name=string.Empty;
	}
	#endregion

	#region Variables
	/// <summary>
	/// Уровни игрока.
	/// </summary>
	public int [] NextLevelXP;
	public int GivedXP;
	
	public List<Act> AllActions;
	public int XP;
	public int Lvl;
	public int[] Currency = new int[2] 
	{
		100,0	};
	public int[] GivedCurrency = new int[2];
    public int Carma;
    public int GivedCarma;
	public List<Act> ByedActions = new List<Act>();
	public List<Act> ApplyActions = new List<Act>();
	public float Power;
	public float SpeedPower = 0.01f;
	public float BadShield;
	public float VeryBadShield;
	public float EvilShield;
	public string Name;
	public string ErrorString=string.Empty;
	public double GetLastPrizeTime;
	public Texture2D MyAvatar;
	#endregion



	#region PublicMethods

	/// <summary>
	/// Купить данное конкретное умение
	/// </summary>
	/// <param name="item">Item.</param>
	public void BuyItemItself(Act item)
	{
		if (ByedActions.Count > 0)
		{
			for (int a=0;a<=ByedActions.Count-1;a++)
			{
				Debug.Log ("Name  "+ByedActions[a].NameEN +
					" Name2 "+item.NameEN);
				// Skills are matched by NameEN. An owned skill gains one power up to a cap of 3
				// and returns before SaveGame, so an upgrade is not saved here.
				if (ByedActions[a].NameEN == item.NameEN)
				{
					if (ByedActions[a].power<3)ByedActions[a].power++;
					return;
				}
			}
		}
		ByedActions.Add(item);
		// The caller's Act object is stored by reference, so setting power to 0 also changes the
		// object passed in.
		ByedActions[ByedActions.Count-1].power=0;
		LoadSave.Instance.SaveGame ("BGG");
	}



	/// <summary>
	/// позволяет игроку взять в работу определнный скилл
	/// </summary>
	/// <param name="item">Item.</param>
	public void ApplyAction(Act item)
	{
		if (ApplyActions.Count>0)
		{
			for (int a=0;a<=ApplyActions.Count-1;a++)
			{
				// Skills are deduplicated by NameEN; a second apply of the same skill is ignored.
				if (ApplyActions[a].NameEN==item.NameEN)
					return;
			}
		}
		ApplyActions.Add (item);
	}
	public void ClearActionPower ()
	{
		if (AllActions.Count>0)
		foreach (Act AC in AllActions) 
		{
			// -1 sits below the 0 that BuyItemItself gives a new purchase.
			AC.power=-1;
		}
	}
	/// <summary>
	/// покупает очки прокачки для слнных навыков, вызывается при запуске игры
	/// </summary>
	public void InitAbilities()
	{
		if (ByedActions.Count>0)
		{
			for (int a=0;a<=ByedActions.Count-1;a++)
			{
				// Only the "Elexir" skill is read here. Power 1 to 4 gives SpeedPower 0.001 ×
				// power. With power 0 the timer still starts, but SpeedPower keeps its existing
				// value.
				if (ByedActions[a].NameEN=="Elexir" && PowerPanel.Instance)
				{
					PowerPanel.Instance.StartTimer=true;
					if (ByedActions[a].power==1)PowerPanel.Instance.SpeedPower=0.001f;
					else if (ByedActions[a].power==2)PowerPanel.Instance.SpeedPower=0.002f;
					else if (ByedActions[a].power==3)PowerPanel.Instance.SpeedPower=0.003f;
					else if (ByedActions[a].power==4)PowerPanel.Instance.SpeedPower=0.004f;

				}

			}
		}
	}
	/// <summary>
	/// Проверяет можно ли игроку перейти на новый уровень
	/// </summary>
	/// <returns><c>true</c>, if next was checked, <c>false</c> otherwise.</returns>
	public bool CheckNextLevel()
	{
		// Lvl must stay below NextLevelXP.Length. Pending GivedXP counts toward the level: with
		// NextLevelXP[2]=300, XP=250 and GivedXP=60, 310 ≥ 300 gives true.
		if (NextLevelXP[Lvl] <= XP+GivedXP)
		{
			return true;
		}
		else return false;
	}
	#endregion
	public void Test()
	{

	}
}
