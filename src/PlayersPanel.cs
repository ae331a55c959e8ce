using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists every other player as a clickable entry and cycles a marker over them while an action
/// waits for a target. Instance is set in Start, so it is null before this object's first frame.
/// </summary>
public class PlayersPanel : MonoBehaviour
{
    public GameObject PlayerPrefab;
    public GameObject SelectPlayerIMG;
    public static PlayersPanel Instance { get; private set; }
    // Public field for all players
    public List<BingoPlayer> AllPlayers = new List<BingoPlayer>();
    // Public field for UI Players
    public List<UIPlayer> AllUIPlayers = new List<UIPlayer>();
    // Public field for act
    public Act ActionToPlayer;
    public PhotonPlayer AffectedPlayer;
    // Field for saving selected player
    private int SelectedPlayer;

    void Start()
    {
        Instance = this;
        if (SelectPlayerIMG)
        {
            SelectPlayerIMG.SetActive(false);
        }

    }

    // Cleaning method
    public void ClearAllPlayers()
    {
        // Only the UI objects are destroyed here; AllUIPlayers keeps its now-destroyed entries
        // until ClearAllUIPlayers runs.
        foreach(var tmp in AllUIPlayers)
        {
            Destroy(tmp.gameObject);
        }
        AllPlayers.Clear();
        
    }
    public void RemovePlayer(PhotonPlayer player)
    {
        // Removing inside a forward loop shifts the next entry into slot i, and that entry is then
        // skipped, so two entries with the same ID are not both removed in one call.
        for (int i = 0; i <= Instance.AllUIPlayers.Count - 1; i++)
        {
            if(Instance.AllUIPlayers[i].ID == player.ID.ToString())
            {
                Destroy(Instance.AllUIPlayers[i].gameObject);
                Instance.AllUIPlayers.RemoveAt(i);
            }
        }
        for (int i = 0; i <= Instance.AllPlayers.Count - 1; i++)
        {
            if(Instance.AllPlayers[i].ID == player.ID.ToString())
            {
                Instance.AllPlayers.RemoveAt(i);
            }
        }
    }
    /// <summary>
    /// Needs at least one entry in AllUIPlayers, because index 0 is read at once to place the
    /// marker.
    /// </summary>
    public void PleaseChoosePlayerForAction(Act act)
    {
        ActionToPlayer = act;
        // Enable img of choosing of player
		SelectPlayerIMG.SetActive(true);
        // Setup it's coordinates
        SelectPlayerIMG.transform.position = AllUIPlayers[0].transform.position + new Vector3(-30, 0, 0);
        Debug.Log("Please choose player for action");
        // Start swaping of players img positon every 0.5 s until a player is picked
        InvokeRepeating("ChangeSelectedPlayer", 0.5f, 0.5f);
    }

    // function for updatting of selected player.(You have some time to find player by yourself.
    // This tool finding players automatically, selecting every player for X time(now- 0.5 sec)
    private void ChangeSelectedPlayer()
    {
        
        // Steps to the next entry and wraps to 0 after the last one. For example, with 3 entries
        // the index goes 1, 2, 0.
        if(SelectedPlayer < AllUIPlayers.Count-1)
        {
            SelectedPlayer++;
        }
        else
        {
            SelectedPlayer = 0;
        }
		SelectPlayerIMG.transform.position = AllUIPlayers[SelectedPlayer].transform.position+ new Vector3(-50, 0, 0);
	}


    //After you pressed player, this function will be called
	public void _SendActionToSpecificPlayer(string IDPlayer)
    {
        //Stop selecting player screen
        CancelInvoke("ChangeSelectedPlayer");
        SelectPlayerIMG.SetActive(false);

        // clear value of selected player
        SelectedPlayer = 0;

        // AffectedPlayer is set only for the length of Action(), so the action has to read it
        // during that call and not later.
        AffectedPlayer = ClientServer.Instance.GetPlayerByID(IDPlayer);
        if (ActionToPlayer != null)
        {
            ActionToPlayer.Action();
        }
        AffectedPlayer = null;
        ActionToPlayer = null;
    }
    // Add a player to UI
    public void AddPlayerToUI(BingoPlayer MyPlayer)
    {
        // Skips the local player and any ID already listed, so calling this again for the same
        // player does not add a second entry.
        if ((MyPlayer.ID != PhotonNetwork.player.ID.ToString()) && (AllUIPlayers.Find(x=> x.ID == MyPlayer.ID) == null))
        {
            GameObject tmp = Instantiate(PlayerPrefab);
            tmp.transform.SetParent(gameObject.transform, false);
            UIPlayer CurrUIPlayer = tmp.GetComponent<UIPlayer>();
            CurrUIPlayer.ID = MyPlayer.ID;
            if (MyPlayer.Avatar != null)
            {
                CurrUIPlayer.Avatar.texture = MyPlayer.Avatar;
            }

            CurrUIPlayer.Name.text = MyPlayer.Name;
            CurrUIPlayer.AttachedPlayer = MyPlayer;
            // Karma is shown on a 0..1000 scale, so a karma of 250 fills 0.25. Zero and negative
            // values take the bad bar, filled by the absolute value as on the main panel.
            if(MyPlayer.Karma > 0)
            {
                CurrUIPlayer.GoodCarma.fillAmount = MyPlayer.Karma/1000.0f;
                CurrUIPlayer.BadCarma.gameObject.SetActive(false);
            }
            else
            {
                CurrUIPlayer.BadCarma.fillAmount = Mathf.Abs(MyPlayer.Karma / 1000.0f);
                CurrUIPlayer.GoodCarma.gameObject.SetActive(false);
            }
            AllUIPlayers.Add(CurrUIPlayer);
        }
    }
    public void ClearAllUIPlayers()
    {
        UIPlayer [] tmps = gameObject.GetComponentsInChildren<UIPlayer>();
        foreach(var tmp in tmps)
        {
            Destroy(tmp.gameObject);
        }
        AllUIPlayers.Clear();
    }
}
