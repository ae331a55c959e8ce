/*
 * Connects this player to a Photon room named Main and keeps the player list in step. Start
 * connects, the master callback joins or creates the room, and joining sends this player's info to
 * everyone already there, while each later arrival gets it directly. Actions and chat leave
 * through RPCs and come back through the PunRPC methods, which either apply the named action or
 * forward the text to Chat. Losing the connection sets an error text on GameInfo and loads level
 * 0.
 */
using UnityEngine;

/// <summary>
/// The game scene's link to the other players, over the PhotonView beside it: connects, joins or
/// creates a room, introduces this player to the others, and sends and receives actions and chat.
/// </summary>
public class ClientServer : Photon.PunBehaviour
{
    public static ClientServer Instance { get; private set; }

    void Start()
    {
        // Instance stays null until Start has run.
        Instance = this;
        PhotonNetwork.playerName = GameInfo.Instance.Name;
        PhotonNetwork.ConnectUsingSettings(Application.version);
    }

    public override void OnConnectedToMaster()
    {
        PhotonNetwork.JoinOrCreateRoom("Main", null, null);
    }

    public override void OnJoinedRoom()
    {
        Debug.Log("Joined room as " + PhotonNetwork.player);
        GameInfo.Instance.InitAbilities();
        // This goes to Others only, so this client never adds itself to PlayersPanel.
        photonView.RPC("ReceivePlayer", PhotonTargets.Others, MyPlayerInfo());
    }

    /// <summary>
    /// A player who comes in later learns of this one too.
    /// </summary>
    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        // Only the newcomer gets this, and every player already in the room sends one, so the
        // newcomer learns about all of them.
        photonView.RPC("ReceivePlayer", newPlayer, MyPlayerInfo());
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        PlayersPanel.Instance.RemovePlayer(otherPlayer);
    }

    public override void OnDisconnectedFromPhoton()
    {
        GameInfo.Instance.ErrorString = "Connection to the server lost!";
        Application.LoadLevel(0);
    }

    string MyPlayerInfo()
    {
        BingoPlayer me = new BingoPlayer();
        me.Name = GameInfo.Instance.Name;
        // The ID is Photon's player number as a string, the same form that GetPlayerByID compares
        // against and that ReceiveAction passes on.
        me.ID = PhotonNetwork.player.ID.ToString();
        me.Level = GameInfo.Instance.Lvl;
        me.Karma = GameInfo.Instance.Carma;
        if (GameInfo.Instance.MyAvatar != null)
        {
            // PNG bytes are only sent when an avatar exists; otherwise bt_Avatar keeps its
            // default.
            me.bt_Avatar = GameInfo.Instance.MyAvatar.EncodeToPNG();
        }
        return JsonUtility.ToJson(me);
    }

    public PhotonPlayer GetPlayerByID(string id)
    {
        foreach (PhotonPlayer player in PhotonNetwork.playerList)
        {
            if (player.ID.ToString() == id)
            {
                return player;
            }
        }
        return null;
    }

    public void SendAction(string nameAct, int power)
    {
        photonView.RPC("ReceiveAction", PhotonTargets.Others, nameAct, power);
    }

    public void SendActionToPlayer(string nameAct, int power, PhotonPlayer player)
    {
        photonView.RPC("ReceiveAction", player, nameAct, power);
    }

    public void SendCustomMessage(string text, string toPlayer, MsgTemplate templ)
    {
        // This goes to All, so the sender also gets its own message back through ReceiveMessage.
        // The template travels as an int and is cast back on arrival.
        photonView.RPC("ReceiveMessage", PhotonTargets.All, text, toPlayer, (int)templ);
    }

    public void SendPrivateCustomMessage(string text, string toPlayer, PhotonPlayer player, MsgTemplate templ)
    {
        photonView.RPC("ReceiveMessage", player, text, toPlayer, (int)templ);
    }

    [PunRPC]
    void ReceivePlayer(string playerInfo)
    {
        BingoPlayer player = JsonUtility.FromJson<BingoPlayer>(playerInfo);
        // An avatar is only built when bytes arrived. An empty or missing array leaves Avatar
        // unset.
        if (player.bt_Avatar != null && player.bt_Avatar.Length > 0)
        {
            player.Avatar = new Texture2D(1, 1);
            player.Avatar.LoadImage(player.bt_Avatar);
        }
        PlayersPanel.Instance.AllPlayers.Add(player);
        PlayersPanel.Instance.AddPlayerToUI(player);
    }

    [PunRPC]
    void ReceiveAction(string nameAct, int power, PhotonMessageInfo info)
    {
        // The first action whose NameEN equals the sent name takes effect, with the sender's ID as
        // a string. Unknown names do nothing.
        Act act = GameInfo.Instance.AllActions.Find(x => x.NameEN == nameAct);
        if (act != null)
        {
            act.Affect(power, info.sender.ID.ToString());
        }
    }

    [PunRPC]
    void ReceiveMessage(string text, string toPlayer, int templ, PhotonMessageInfo info)
    {
        Chat.Instance.OutChatMessage(info.sender.name, toPlayer, text, (MsgTemplate)templ);
    }
}
