// Stand-in for Photon Unity Networking: a game's server is not rebuilt here. This keeps the local
// player's connection and room, prints every RPC sent to another player, runs the local player's
// own copy of an RPC at once, and lets the host play the other side: a player joins or leaves,
// that player's RPC arrives, the connection drops.
using System.Globalization;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, Others }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonPlayer
{
    public readonly int ID;
    public readonly string name;
    public PhotonPlayer(int id, string name) { ID = id; this.name = name; }
    public override string ToString() => ID + " (" + name + ")";
}

public class PhotonMessageInfo
{
    public PhotonPlayer sender;
}

public class RoomOptions { }
public class TypedLobby { }

public class PhotonView : MonoBehaviour
{
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        Engine.Print("[photon] RPC " + methodName + "(" + string.Join(", ", parameters) + ") to " + target);
        if (target == PhotonTargets.All) Run(methodName, PhotonNetwork.player, parameters);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (targetPlayer == PhotonNetwork.player) Run(methodName, targetPlayer, parameters);
        else Engine.Print("[photon] RPC " + methodName + "(" + string.Join(", ", parameters) + ") to player " + targetPlayer);
    }

    internal void Run(string methodName, PhotonPlayer sender, object[] args)
    {
        foreach (MonoBehaviour b in gameObject.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || !m.IsDefined(typeof(PunRPC))) continue;
            ParameterInfo[] ps = m.GetParameters();
            var values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type t = ps[i].ParameterType;
                if (t == typeof(PhotonMessageInfo)) values[i] = new PhotonMessageInfo { sender = sender };
                else if (args[i] is string s && t != typeof(string)) values[i] = t.IsEnum ? Enum.Parse(t, s) : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
                else values[i] = args[i];
            }
            m.Invoke(b, values);
        }
    }
}

namespace Photon
{
    /// <summary>The callbacks PhotonNetwork sends to the scripts in the scene.</summary>
    public class PunBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
        public virtual void OnDisconnectedFromPhoton() { }
    }
}

public static class PhotonNetwork
{
    static readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    static int lastId;

    public static bool connected { get; private set; }
    public static PhotonPlayer player { get; private set; }
    public static PhotonPlayer[] playerList => players.ToArray();
    public static string playerName;

    public static void GetRoomList() => Engine.Print("[photon] room list requested");

    /// <summary>
    /// This connects one frame later and always returns true, using neither the version nor any
    /// server settings. PUN reads its server settings and can fail to connect.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        Engine.Print("[photon] connecting, version " + gameVersion);
        Engine.Later(() =>
        {
            connected = true;
            player = new PhotonPlayer(++lastId, playerName);
            players.Add(player);
            Send(b => b.OnConnectedToMaster());
        });
        return true;
    }

    /// <summary>
    /// This always joins one frame later and ignores the room name, options and lobby, while PUN
    /// can fail to join.
    /// </summary>
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        Engine.Print("[photon] joining room " + roomName);
        Engine.Later(() => Send(b => b.OnJoinedRoom()));
        return true;
    }

    static void Send(Action<Photon.PunBehaviour> callback)
    {
        foreach (GameObject root in Engine.Roots)
            foreach (Photon.PunBehaviour b in root.GetComponentsInChildren<Photon.PunBehaviour>()) callback(b);
    }

    internal static void Reset()
    {
        lastId = 0;
        players.Clear();
        connected = false;
        player = null;
    }

    // For the host: what the other players and the server do.
    public static PhotonPlayer Join(string name)
    {
        var p = new PhotonPlayer(++lastId, name);
        players.Add(p);
        Engine.Print("[photon] player " + p + " joined");
        Send(b => b.OnPhotonPlayerConnected(p));
        return p;
    }

    public static void Leave(int id)
    {
        PhotonPlayer p = players.Find(x => x.ID == id && x != player);
        if (p == null) return;
        players.Remove(p);
        Engine.Print("[photon] player " + p + " left");
        Send(b => b.OnPhotonPlayerDisconnected(p));
    }

    public static void Receive(int senderId, string methodName, params object[] args)
    {
        PhotonPlayer sender = players.Find(x => x.ID == senderId);
        if (sender == null) { Engine.Print("[photon] no player " + senderId); return; }
        foreach (GameObject root in Engine.Roots)
            foreach (PhotonView v in root.GetComponentsInChildren<PhotonView>()) v.Run(methodName, sender, args);
    }

    public static void Drop()
    {
        Engine.Print("[photon] connection lost");
        connected = false;
        players.Clear();
        Send(b => b.OnDisconnectedFromPhoton());
    }
}
