using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the players panel: picks this player as the pending action's target, or opens the
/// chat templates addressed to this player.
/// </summary>
public class UIPlayer : MonoBehaviour
{
    public string ID;
    public RawImage Avatar;
    public Text Name;
    public BingoPlayer AttachedPlayer;
    public Image GoodCarma;
    public Image BadCarma;

    public void SelectPlayer()
    {
        PlayersPanel.Instance._SendActionToSpecificPlayer(ID);
    }

    public void OpenChat()
    {
        Chat.Instance.ChoosePlayerAndShowChatMSG(Name.text, transform.position);
    }
}
