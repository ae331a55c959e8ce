/*
 * Shows the player's level, XP, coins, crystals and Carma from GameInfo. Init is called again
 * after each change and ends by rechecking the daily award, so DayAward.Instance must already be
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainPanel : MonoBehaviour
{
	public static MainPanel Instance { get; private set; }
	public Text Lvl;
	public Text XP;
	public Text Coins;
	public Text Crystals;
	public Text Carma;
	public Image GoodCarmaIMG;
	public Image BadCarmaIMG;

	void Start()
	{
		Instance = this;
		Init();
	}

	public void Init()
	{
		if (GameInfo.Instance)
		{
			XP.text = GameInfo.Instance.XP.ToString("00000");
			Coins.text = GameInfo.Instance.Currency[0].ToString("0000");
			Crystals.text = GameInfo.Instance.Currency[1].ToString("0000");
			Lvl.text = GameInfo.Instance.Lvl.ToString("000");
            // A Carma of 0 takes the negative branch and shows as "0" in red with both bars empty.
            if (GameInfo.Instance.Carma > 0)
            {
                Carma.text = "+ " + GameInfo.Instance.Carma.ToString();
                Carma.color = Color.green;
                BadCarmaIMG.fillAmount = 0;
                // Bars fill per 1000 Carma, so 250 fills a quarter of the green bar.
                GoodCarmaIMG.fillAmount = GameInfo.Instance.Carma / 1000f;
            }
                
            else
            {
                Carma.text = GameInfo.Instance.Carma.ToString();
                Carma.color = Color.red;
                GoodCarmaIMG.fillAmount = 0;
                BadCarmaIMG.fillAmount = Mathf.Abs(GameInfo.Instance.Carma / 1000f);
                }
		}

		DayAward.Instance.CheckDayAward();

		
	}
}
