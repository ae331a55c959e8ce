/*
 * Shows a chat picker panel with one entry per message template and displays incoming chat lines.
 * Both public entry points close and reposition the panel, rebuild its entries and schedule it to
 * close on its own after 4.5 seconds. ToPlayer holds the addressee chosen when the panel opened
 * and goes back to a single space when it closes. Sending goes through ClientServer, and
 * OutChatMessage shows each received line as a short-lived child of this object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Chat templates, in the order of Lang.TemplateChatMSGRU/EN; Custom is a typed message.</summary>
public enum MsgTemplate { Hello, Peace, NoBadTricks, OK, No, WTF, Revenge, GoToHell, Custom }

public class Chat : MonoBehaviour
{
    public static Chat Instance { get; private set; }
    public GameObject ChatPrefab;
    public GameObject SelectChatMSGPrefab;
    public GameObject SelectChatMSGPanel;
    public GameObject ChatButton;
    public AudioSource IncomMessage;
    /// <summary>
    /// Filled once per instance in enum declaration order, which sets the order of entries in the
    /// picker.
    /// </summary>
    private Array AllTemplates = Enum.GetValues(typeof(MsgTemplate));
    public string ToPlayer = " ";

    void Start()
    {
        Instance = this;
        SelectChatMSGPanel.SetActive(false);
    }

    public void ChoosePlayerAndShowChatMSG(string Player, Vector3 position)
    {
        CloseSelectChatMSG();
        // Cancels a close still pending from an earlier opening, so that close cannot hide the
        // panel just reopened.
        CancelInvoke("CloseSelectChatMSG");
        SelectChatMSGPanel.SetActive(true);
        SelectChatMSGPanel.GetComponent<RectTransform>().position = position;
        // Set after CloseSelectChatMSG, which resets ToPlayer; in the other order the addressee
        // would be lost.
        ToPlayer = Player;
        _ShowSelectChatMSG();
    }
    public void ShowSelectChatMSG()
    {
        CloseSelectChatMSG();
        CancelInvoke("CloseSelectChatMSG");
        SelectChatMSGPanel.SetActive(true);
        // Places the panel 15 units left of and 40 below the chat button.
        SelectChatMSGPanel.GetComponent<RectTransform>().position = ChatButton.GetComponent<RectTransform>().position + new Vector3(-15f, -40, 0);
        _ShowSelectChatMSG();
    }
    private void _ShowSelectChatMSG()
    {
        var ChatTemplatesMSG = SelectChatMSGPanel.GetComponentsInChildren<ChatMSG>();
        foreach (var childTempl in ChatTemplatesMSG)
        {
            Destroy(childTempl.gameObject);
        }
        // Custom is the last enum value, so the picker always ends with the typed-message entry.
        for (int i = 0; i <= AllTemplates.Length - 1; i++)
        {
            MsgTemplate templ = (MsgTemplate)AllTemplates.GetValue(i);
            GameObject ChatMsgGO = Instantiate(SelectChatMSGPrefab);
            ChatMsgGO.transform.SetParent(SelectChatMSGPanel.transform, false);
            ChatMsgGO.GetComponent<ChatMSG>().TemplMSG = templ;
        }
        Invoke("CloseSelectChatMSG",4.5f);
    }
    public void CloseSelectChatMSG()
    {
        SelectChatMSGPanel.SetActive(false);
        ToPlayer = " ";
    }
    public void SendCustomChatMessage(String ChatMessage)
    {
        if (ChatMessage.Length > 0)
        {
            ClientServer.Instance.SendCustomMessage(ChatMessage, ToPlayer, MsgTemplate.Custom);
        }
    }
    public void SendPrivateCustomChatMessage(PhotonPlayer player, String ChatMessage)
    {
        if (ChatMessage.Length > 0)
        {
            ClientServer.Instance.SendPrivateCustomMessage(ChatMessage, ToPlayer,player, MsgTemplate.Custom);
        }
    }

    /// <summary>
    /// Template messages index the Lang arrays by enum value, so Custom is never used as an index;
    /// Message is shown only for Custom, and ToPlayer here is the parameter, not the field.
    /// </summary>
    public void OutChatMessage(string NameUser,string ToPlayer, string Message, MsgTemplate templ)
    {
        if (IncomMessage) IncomMessage.Play();
        GameObject ChatMsgGO = Instantiate(ChatPrefab);
        ChatMsgGO.transform.SetParent(gameObject.transform, false);
        if (templ == MsgTemplate.Custom)
            ChatMsgGO.GetComponentInChildren<Text>().text = NameUser + ": " + ToPlayer + " " + Message;
        else
            if (Lang.Selected == Language.RU) ChatMsgGO.GetComponentInChildren<Text>().text = NameUser + ": " + ToPlayer + " " + Lang.TemplateChatMSGRU[((int)templ)];
        else
            ChatMsgGO.GetComponentInChildren<Text>().text = NameUser + ": " + ToPlayer + " " + Lang.TemplateChatMSGEN[((int)templ)];
        // Each line stays on screen for 4 seconds.
        Destroy(ChatMsgGO, 4f);
    }
}
