/*
 * Checks the app version once on start by downloading a version text and comparing it with
 * Application.version. On a mismatch it shows a localized outdated panel and downloads a
 * replacement store URL, which UpdateVersion later opens. Download failures are reported through
 * Lobby.Instance as non-critical errors.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class VersionControl : MonoBehaviour {
	public GameObject VersionPanel;

 	/// <summary>
 	/// Default store link, replaced only by a downloaded URL whose scheme matches it.
 	/// </summary>
 	string StoreURL = "market://details?id=com.SyvaLor.BingoGoodAndEvelSlotCasino";


    void Start () 
    {
		VersionPanel.SetActive(false);
        StartCoroutine(GetVersion());			
	}


	IEnumerator GetVersion()
	{
		WWW www = new WWW("http://updates.example/Ver.txt");
		yield return www;

		if (www.error != null)
		{
			Debug.Log(www.error);
			Lobby.Instance.ShowErrorWindow("Error get version info!");
		}
		else if (www.text.Trim() != Application.version)
		{
			// Surrounding whitespace, such as the file's last newline, is ignored; any other
			// difference counts as outdated.
			WrongVersion();
		}
		else
		{
			Debug.Log("Version correct: " + www.text);
		}
	}


	public void WrongVersion()
	{
		VersionPanel.SetActive(true);

		if (Lang.Selected == Language.RU)
			VersionPanel.GetComponentInChildren<Text>().text = Lang.VersionOutdateRU;
		else
			VersionPanel.GetComponentInChildren<Text>().text = Lang.VersionOutdateEN;

		StartCoroutine(GetStoreURL());

		Debug.Log("Version outdate!");
	}


	IEnumerator GetStoreURL()
	{
		WWW www = new WWW("https://updates.example/url.txt");
		yield return www;

		if (www.error != null)
		{
			Debug.Log(www.error);
			Lobby.Instance.ShowErrorWindow("Error get sture URL!");
		}
		else if (HasStoreScheme(www.text))
		{
			Debug.Log("NEW Store URL is: " + www.text);
			StoreURL = www.text.Trim();
		}
		else
		{
			Debug.Log("Store URL ignored: " + www.text);
		}
	}


	/// <summary>
	/// Accepts a URL only if both it and the current StoreURL parse as absolute and their schemes
	/// match ignoring case; for example an https link is rejected while StoreURL uses market.
	/// </summary>
	bool HasStoreScheme(string url)
	{
		Uri current, candidate;
		return url != null
			&& Uri.TryCreate(StoreURL, UriKind.Absolute, out current)
			&& Uri.TryCreate(url.Trim(), UriKind.Absolute, out candidate)
			&& string.Equals(candidate.Scheme, current.Scheme, StringComparison.OrdinalIgnoreCase);
	}


	public void UpdateVersion ()
	{
        // Market URL
        Application.OpenURL(StoreURL);
	}
}
