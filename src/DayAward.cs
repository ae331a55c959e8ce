/*
 * Runs two reward timers and grants loot. A free-crystal countdown ticks once per second in Update
 * and unlocks two buttons at zero, staying there until RenewGetCrystalInfo restarts it. The daily
 * award compares a network time with the stored time of the last award. Both are seconds since
 * 1900, which DecryptRTC splits into whole days and UTC time of day, and CheckDayAward then either
 * enables the award button or shows the hours and minutes left. GiveXP, GiveCoins and GiveCrystals
 * change GameInfo, refresh MainPanel (which runs CheckDayAward again) and save.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Net;
using System.Net.Sockets;

public class DayAward : MonoBehaviour
{
	public static DayAward Instance { get; private set; }
	public GameObject SlotsGame;

	public double Servertime;
	public GameObject GiveXPImagePrefab;
	public GameObject GiveCoinsImagePrefab;
	public GameObject GiveCrystalsImagePrefab;
	public GameObject GiveCrystalFinger;
	public GameObject GiveDayAwardFinger;

	public Button GiveDayAward; //кнопка выдачи дневной награды
	public Button GiveFreeCrystal; //кнопка выдачи бесплатного кристалла

	float TimeAward;
	/// <summary>
	/// Counts 59 one-second ticks before the free crystal opens; at zero the countdown stops.
	/// </summary>
	int SecondsToTakeCrystal = 59;

	
	void Awake()
	{

		Instance = this;

		SlotsGame.GetComponent<SlotsGame>().CloseSlotGame();
	}

	void Update()
	{
		// TimeAward starts at zero, so the first tick happens on the first frame.
		if (SecondsToTakeCrystal > 0 && Time.time > TimeAward)
		{
			TimeAward = Time.time + 1f;
			SecondsToTakeCrystal--;
			if (SecondsToTakeCrystal <= 0)
			{
				if (Lang.Selected == Language.RU)
				{
					GiveFreeCrystal.gameObject.GetComponentInChildren<Text>().text = Lang.TakeRU;
					ShopPhys.Instance.FreeCrystalT.text = Lang.FreeCrystalAwalRU;
				}
				else
				{
					GiveFreeCrystal.gameObject.GetComponentInChildren<Text>().text = Lang.TakeEN;
					ShopPhys.Instance.FreeCrystalT.text = Lang.FreeCrystalAwalEN;
				}
				GiveFreeCrystal.interactable = true;
				ShopPhys.Instance.FreeCrystalBtn.interactable = true;
				GiveCrystalFinger.SetActive(true);
			}
			else
			{
				// Shows text such as "00:07"; the countdown never goes past one minute.
				GiveFreeCrystal.gameObject.GetComponentInChildren<Text>().text = "00:" + SecondsToTakeCrystal.ToString("00");
				GiveFreeCrystal.interactable = false;
				if (Lang.Selected == Language.RU)
				{
					ShopPhys.Instance.FreeCrystalT.text = Lang.WaitAwalVideoRU + "00:" + SecondsToTakeCrystal.ToString("00");
				}
				else
				{
					ShopPhys.Instance.FreeCrystalT.text = Lang.WaitAwalVideoEN + "00:" + SecondsToTakeCrystal.ToString("00");
				}
				ShopPhys.Instance.FreeCrystalBtn.interactable = false;
				GiveCrystalFinger.SetActive(false);
			}
		}

	}


	/// <summary>
	/// Resetting to 59 makes Update tick again, because it only runs while the counter is above
	/// zero.
	/// </summary>
	public void RenewGetCrystalInfo()
	{
		GiveFreeCrystal.interactable = false;
		ShopPhys.Instance.FreeCrystalBtn.interactable = false;
		SecondsToTakeCrystal = 59;
		GiveCrystalFinger.SetActive(false);
	}

	public void GetTime()
    {
        // GetDayAward stores Servertime, so CheckDayAward, which calls this, has to run before an
        // award is taken.
        Servertime = NtpTime();
    }
    public static double NtpTime()
    {
        try
        {
            // NTP message size (RFC 2030)
            var ntpData = new byte[48];

            //Setting the Leap Indicator, Version Number and Mode values
            ntpData[0] = 0x1B; //LI = 0 (no warning), VN = 3 (IPv4 only), Mode = 3 (Client Mode)

            //The UDP port number assigned to NTP is 123
            var addresses = Dns.GetHostEntry("pool.ntp.org").AddressList;           

            //NTP uses UDP
            using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

            socket.Connect(new IPEndPoint(addresses[0], 123));

            //Stops code hang if NTP is blocked
            socket.ReceiveTimeout = 1000;

            socket.Send(ntpData);
            socket.Receive(ntpData);
            socket.Close();

            // Seconds part of the reply's transmit timestamp, big-endian and counted from 1900 as
            // NTP defines it. LocalTime uses the same epoch, so either source compares directly
            // with the stored award time.
            ulong intPart = (ulong)ntpData[40] << 24 | (ulong)ntpData[41] << 16 | (ulong)ntpData[42] << 8 | (ulong)ntpData[43];
            ulong fractPart = (ulong)ntpData[44] << 24 | (ulong)ntpData[45] << 16 | (ulong)ntpData[46] << 8 | (ulong)ntpData[47];

            return intPart;
        }
        catch (Exception Ex)
        {
            Debug.Log("Could not get NTP time");
            Debug.Log(Ex);
            // Any failure, including DNS, a receive timeout or an empty address list, falls back
            // to the device clock.
            return LocalTime();
        }
    }

    public static double LocalTime()
    {
        Debug.Log("Can't connect NTP, UseLocal");
        return DateTime.UtcNow.Subtract(new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    /// <summary>
    /// Example: 90061 seconds gives 1 day, 1 hour, 1 minute and 1 second. Days count from the
    /// epoch; the other parts are UTC time of day.
    /// </summary>
    public void DecryptRTC(double time, out int ServerMinutes, out int ServerHours, out int ServerDays, out int ServerSeconds)
    {
        ServerSeconds = (int)(time % 60);
        ServerMinutes = (int)((time / 60) % 60);
        ServerHours = (int)((time / 3600) % 24);
        ServerDays = (int)((time / 86400));
    }

	public void OpenSlotGame()
	{
		SlotsGame.SetActive(true);
		SlotsGame.GetComponent<SlotsGame>().Init();
	}

	#region LootManagement
	public void CheckDayAward()
	{
		int ServerMinutes, ServerHours, ServerDays, ServerSeconds;
		GetTime();
		DecryptRTC(Servertime, out ServerMinutes, out ServerHours, out ServerDays, out ServerSeconds);
		int LocalMinutes, LocalHours, LocalDays, LocalSeconds;
		DecryptRTC(GameInfo.Instance.GetLastPrizeTime, out LocalMinutes, out LocalHours, out LocalDays, out LocalSeconds);
		Debug.Log("Server Days " + ServerDays + " Local days " + LocalDays +
		" || " + "Server Hours " + ServerHours + " Local hours " + LocalHours +
		" || " + "Server Minutes " + ServerMinutes + " Local minutes " + LocalMinutes + "=================================");
		// The award is due 24 hours after the last one, so on the next day it opens once the hour
		// and minute of the last award are reached.
		if ((ServerDays - LocalDays == 1) && (ServerHours * 60 + ServerMinutes >= LocalHours * 60 + LocalMinutes))
		{
			ActivateTakeAwardButton();
		}
		else if(ServerDays - LocalDays > 1)
		{ActivateTakeAwardButton();}
		else
		{
			// Hours are counted across midnight, so the countdown on the next day stays within 23. A
			// minute below the last award's leaves one hour more and fewer minutes.
			if (ServerMinutes >= LocalMinutes)
			{
				// Example: the last award was on day 10 at 14:30 and it is now day 10 at 16:45.
				// That gives 23 - 2 = 21 hours and 59 - 15 = 44 minutes, shown as 21:44 with
				// 21h45m actually left.
				DeactivateTakeAwardButton(23 - ((ServerDays - LocalDays) * 24 + ServerHours - LocalHours), 59 - Mathf.Abs(ServerMinutes - LocalMinutes));
			}
			else
			{
				// Example: the last award was at 14:30 and it is now 16:10 on the same day. That
				// gives 24 - 2 = 22 hours and 20 - 1 = 19 minutes, shown as 22:19.
				DeactivateTakeAwardButton(24 - ((ServerDays - LocalDays) * 24 + ServerHours - LocalHours), Mathf.Abs(LocalMinutes - ServerMinutes) - 1);
			}
		}
	}

	public void ActivateTakeAwardButton()
	{

		GiveDayAward.interactable = true;
		if (Lang.Selected == Language.RU)
		{
			GiveDayAward.gameObject.GetComponentInChildren<Text>().text = Lang.TakeRU;
		}
		else
		{
			GiveDayAward.gameObject.GetComponentInChildren<Text>().text = Lang.TakeEN;
		}
		GiveDayAwardFinger.SetActive(true);
	}

	public void DeactivateTakeAwardButton(int Hours, int Minutes)
	{
		GiveDayAward.interactable = false;
		GiveDayAward.gameObject.GetComponentInChildren<Text>().text = Hours.ToString("00") + ":" + Minutes.ToString("00");
		GiveDayAwardFinger.SetActive(false);
	}

	public void GiveXP(Transform positionGO, int num)
	{
		GameObject newGO = Instantiate(GiveXPImagePrefab);
		// The popup becomes a child of the slot game, appears at positionGO's position and is
		// destroyed after 2 seconds.
		newGO.transform.SetParent(DayAward.Instance.SlotsGame.transform, false);
		newGO.transform.position = positionGO.position;
		newGO.GetComponentInChildren<Text>().text = num.ToString();
		Destroy(newGO, 2f);
		GameInfo.Instance.XP += num;
		Debug.Log("XP= " + GameInfo.Instance.XP);
		// At most one level is added per call, however much XP arrives.
		if (GameInfo.Instance.CheckNextLevel())
		{
			GameInfo.Instance.Lvl++;
		}
		MainPanel.Instance.Init();
		LoadSave.Instance.SaveGame("BGG");
	}

	public void GiveCrystals(Transform positionGO, int num)
	{
		// Currency index 1 holds crystals and index 0 holds coins, matching the counters in
		// MainPanel.
		GameInfo.Instance.Currency[1] += num;
		MainPanel.Instance.Init();
		LoadSave.Instance.SaveGame("BGG");
		GameObject newGO = Instantiate(GiveCrystalsImagePrefab);
		// Unlike the XP and coin popups, this one becomes a child of positionGO itself.
		newGO.transform.SetParent(positionGO,false);
		newGO.transform.position = positionGO.position;
		newGO.GetComponentInChildren<Text>().text = num.ToString();
		Destroy(newGO,  2f);
	}

	public void GiveCoins(Transform positionGO, int num)
	{
		GameObject newGO = Instantiate(GiveCoinsImagePrefab);
		newGO.transform.SetParent(DayAward.Instance.SlotsGame.transform, false);
		newGO.transform.position = positionGO.position;
		newGO.GetComponentInChildren<Text>().text = num.ToString();
		Destroy(newGO, 2f);
		GameInfo.Instance.Currency[0] += num;
		MainPanel.Instance.Init();
		LoadSave.Instance.SaveGame("BGG");
	}

	public void GetDayAward()
	{
		// Records the time fetched most recently, so the next CheckDayAward counts 24 hours from
		// it; this call grants no loot by itself.
		GameInfo.Instance.GetLastPrizeTime = Instance.Servertime;
	}
	#endregion
}
