using UnityEngine;

/// <summary>
/// The daily award: draws XP, coins or crystals at random and gives them through DayAward.
/// </summary>
public class SlotsGame : MonoBehaviour
{
    public int PrizeXP = 50;
    public int PrizeCoins = 100;
    public int PrizeCrystals = 2;

    public void Init()
    {
        int prize = Random.Range(0, 3);
        if (prize == 0)
        {
            DayAward.Instance.GiveXP(transform, PrizeXP);
        }
        else if (prize == 1)
        {
            DayAward.Instance.GiveCoins(transform, PrizeCoins);
        }
        else
        {
            DayAward.Instance.GiveCrystals(transform, PrizeCrystals);
        }
        DayAward.Instance.GetDayAward();
        LoadSave.Instance.SaveGame("BGG");
        // The award time is recorded only now, so the button turns to the countdown here.
        DayAward.Instance.CheckDayAward();
    }

    public void CloseSlotGame()
    {
        gameObject.SetActive(false);
    }
}
