/*
 * Runs the lobby screen. On first entry it creates the shared GameInfo object, signs in through
 * Google Play Games and keeps a loading panel up until the save has loaded. Otherwise it shows any
 * error stored in GameInfo and opens the main panel shortly after. Errors go through one window
 * whose critical flag makes closing it quit the app and stops the load polling. Other scripts
 * reach it through the static Instance set in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using System.Collections;

public class Lobby : MonoBehaviour
{
	public GameObject GameInfoObj;
	public GameObject MainPanelGO;
	public GameObject ErrorWindow;
	public GameObject StartGameBonus;
	public GameObject LoadingPanel;
	public GameObject MainButtonsPanel;

	public bool CriticalError;

	public static Lobby Instance { get; private set;	}


	void Start()
	{
		Instance = this;

		CloseStartGameBonus();
		Application.targetFrameRate = 30;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

       
		CloseErrorWindow();
		// When no GameInfo exists yet, one is created and the sign-in and save loading run;
		// otherwise the main panel opens without signing in.
		if (!GameInfo.Instance)
        {
            Instantiate(GameInfoObj);

            LoadingPanel.SetActive(true); // Activete Panel

            GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
								.EnableSavedGames()
								.Build();

							GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
							// recommended for debugging:
							GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
							// Activate the Google Play Games platform
							GooglePlayGames.PlayGamesPlatform.Activate();

							// A failed sign-in opens a critical error, so closing it quits the app
							// and CheckLoadUserInfo stops retrying.
							Social.localUser.Authenticate((bool success) =>
							{
								if (success)
								{
		// Continue with Play Games Services
									StartCoroutine(KeepCheckingAvatar());
                                   LoadSave.Instance.LoadGame("BGG");
								}
								else if (Lang.Selected == Language.RU)
								{
									ShowErrorWindow(Lang.ErrorAuthRU, true);
								}
								else
								{
									ShowErrorWindow(Lang.ErrorAuthEN, true);
								}
							});

	        // Gives sign-in and loading 7 seconds, after which CheckLoadUserInfo retries once a
	        // second.
	        Invoke("CheckLoadUserInfo", 7f);
    }
    else
    {
        if (GameInfo.Instance.ErrorString != string.Empty)
        {
            ShowErrorWindow(GameInfo.Instance.ErrorString);
            // Cleared after display so the same error is not shown again on the next Start.
            GameInfo.Instance.ErrorString = string.Empty;
        }

        Invoke("ActivateMainPanel", .3f);
    }
}


public void CheckLoadUserInfo()
{
	// LoadGame takes the signed-in user's name, so a name means the user is in and the save loaded.
	if (GameInfo.Instance.Name != string.Empty)
		ActivateMainPanel();
	else if (!CriticalError)
		Invoke("CheckLoadUserInfo", 1f);
}


IEnumerator KeepCheckingAvatar()
{
	// 10 seconds at 0.2 seconds per try gives about 50 checks; if no image appears, MyAvatar is
	// left unchanged.
	float secondsOfTrying = 10f;
	float secondsPerAttempt = .2f;

	while (secondsOfTrying > 0f)
	{
		if (Social.localUser.image != null)
		{
			GameInfo.Instance.MyAvatar = Social.localUser.image;
			break;
		}

		secondsOfTrying -= secondsPerAttempt;
		yield return new WaitForSeconds(secondsPerAttempt);
	}
}



public void OnGoogleTokenReceived(string token)
{
	Debug.LogError(token);
}


public void GetAndShowToken()
{
	GooglePlayGames.PlayGamesPlatform.Instance.GetServerAuthCode((GooglePlayGames.BasicApi.CommonStatusCodes authStatus, string code) =>
	{
		if (authStatus == GooglePlayGames.BasicApi.CommonStatusCodes.Success)
		{
			ShowErrorWindow("authCode: " + code);
		}
		else
		{
			ShowErrorWindow("Error authCode: " + authStatus.ToString() + "Code: " + code);
		}
	});
}



public void Play()
{
	// Loads the scene at build index 1.
	Application.LoadLevel(1);
}

public void Exit()
{
	Application.Quit();
}


public void ActivateMainPanel()
{
	GameInfo.Instance.Test();
	LoadingPanel.SetActive(false);
	MainPanelGO.SetActive(true);
	MainButtonsPanel.SetActive(true);

	// Init is skipped when no MainPanel instance exists.
	if (MainPanel.Instance)
		MainPanel.Instance.Init();

	Advertiser.Instance.CasheRewardedADS(); // pre load REWARDED Ads after ALL sccene loaded!
}


public void ShowErrorWindow(string error, bool isCritical = false)
{
	// Overwritten on every call, so a later non-critical error clears an earlier critical one.
	CriticalError = isCritical;
	ErrorWindow.SetActive(true);
	ErrorWindow.GetComponentInChildren<Text>().text = error;
}


public void CloseErrorWindow()
{
	// Quit is requested before the window is hidden; in the editor, where Quit does nothing, the
	// window still closes.
	if (CriticalError)
		Application.Quit();

	ErrorWindow.SetActive(false);
}


public void OpenStartGameBonus()
{
	StartGameBonus.SetActive(true);

	if (Lang.Selected == Language.RU)
		StartGameBonus.GetComponentInChildren<Text>().text = Lang.StartGameBonusRU;
	else
		StartGameBonus.GetComponentInChildren<Text>().text = Lang.StartGameBonusEN;
}


public void CloseStartGameBonus()
{
	StartGameBonus.SetActive(false);
}

}
