/*
 * One shop grid entry bound to an Act. InitInShop draws its icon, the next level's price with its
 * currency icon, its name with a level, and one star per power level. SelectItem highlights it and
 * passes the matching act to the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSlot : MonoBehaviour
{
    public Act BoundAct;
    public Image Selected;
    public Image IconIMG;
    public Text PriceT;
    public Text NameT;
    public Image[] Stars;
	public Image [] CurrencyImage;
	// Use this for initialization
	void Start()
    {

    }

    public virtual void SelectItem()
    {
        Shop.Instance.ClearAllSelected();
        Selected.enabled = true;
        if (Shop.Instance && GameInfo.Instance)
        {
            // The act is looked up in GameInfo.AllActions by English name, so the shop receives
            // that list's entry. With no match nothing is selected, though the highlight stays on.
            Act act = GameInfo.Instance.AllActions.Find(x => x.NameEN == BoundAct.NameEN);
            if (act != null)
          Shop.Instance.SelectItem(act);
        }
    }

    public virtual Act InitInShop()
    {
        Selected.enabled = false;
        foreach(var tmp in CurrencyImage)
        {
            tmp.gameObject.SetActive(false);
        }
        foreach (var currstar in Stars)
        {
            currstar.gameObject.SetActive(false);
        }
        IconIMG.sprite = BoundAct.Icon;
        // Below power 3, the price shown is Price[power + 1] and only the icon of its CurrencyType
        // is shown. At power 3 the price is blank and no currency icon appears.
        if (BoundAct.power < 3)
        {
			CurrencyImage[(int)BoundAct.CurrencyType].gameObject.SetActive(true);
			PriceT.text = BoundAct.Price[BoundAct.power + 1].ToString();
        }
        else
        {
            PriceT.text = string.Empty;
        }
        if (Lang.Selected == Language.RU)
        {
            NameT.text = BoundAct.NameRU + " L" + (BoundAct.power + 1);
        }
        else
        {
            NameT.text = BoundAct.NameEN+ " L" + (BoundAct.power + 1);
        }
        
        // Stars are cumulative: power 2 lights Stars[0] through Stars[2], and a negative power
        // lights none.
        if (BoundAct.power >= 0)
        {
            Stars[0].gameObject.SetActive(true);
        }
        if (BoundAct.power >= 1)
        {
            Stars[1].gameObject.SetActive(true);
        }
        if (BoundAct.power >= 2)
        {
            Stars[2].gameObject.SetActive(true);
        }
        if (BoundAct.power >= 3)
        {
            Stars[3].gameObject.SetActive(true);
        }
        return BoundAct;
    }
}
