/*
 * One picker entry: a template entry sends its template through its button, while the Custom entry
 * disables the button and sends the text typed into its field. Both address Chat.ToPlayer. Chat
 * sets TemplMSG right after instantiating the entry, before Start reads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatMSG : MonoBehaviour {

	public MsgTemplate TemplMSG;
	public Text TemplNameTxt;
	public InputField CustomMSGField;

	void Start()
	{
		if(TemplMSG != MsgTemplate.Custom)
		{
			CustomMSGField.gameObject.SetActive(false);
		}
		else
		{
			GetComponent<Button>().enabled = false;
		}
		if (Lang.Selected == Language.RU)
			TemplNameTxt.text = Lang.TemplateChatMSGRU[(int)TemplMSG];
		else
			TemplNameTxt.text = Lang.TemplateChatMSGEN[(int)TemplMSG];
	}

	public void SendTemplateMSG()
	{
		if(TemplMSG != MsgTemplate.Custom)
		{
			ClientServer.Instance.SendCustomMessage(string.Empty,Chat.Instance.ToPlayer, TemplMSG);
		}
	}

	public void SendCustomMessage()
	{
		if(CustomMSGField.text.Length > 0)
		{
			ClientServer.Instance.SendCustomMessage(CustomMSGField.text,Chat.Instance.ToPlayer, TemplMSG);
		}
	}
}
