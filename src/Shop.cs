/*
 * Drives the shop screen. Each Open method fills a shared grid with a slot for every action of one
 * TypeAct from GameInfo.AllActions, and sets the caption from the matching entry of AllButtons.
 * Clicking a slot leads to SelectItem, which shows the next level's description and shows the buy
 * button when the player's level allows it. BuySelectedItem pays the next level's price in the
 * action's currency, hands the act to GameInfo and rebuilds the grid; when funds are short it
 * opens the currency panel, where crystals are traded for coins and the game is saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    public static Shop Instance { get; private set; }

    public Act SelectedItem;
    /// <summary>
    /// Category the grid shows; each Open method sets it before InitSelectedCategory reads it.
    /// </summary>
    private TypeAct SelectedCategory;
    public GameObject ShopSlotPrefab;
    public GameObject BuyButton;
    public GameObject DirtyTricksPannel;
    public GameObject CloseShopButton;
	public GameObject GetCurrencyPanel;
	public Button Buy1000CoinsB;
	public Button Buy5000CoinsB;
	/// <summary>
	/// Category buttons by index: dirty, bad, evil, good, very good, beautiful. The second child of
	/// each button holds the Image whose sprite becomes the caption.
	/// </summary>
	public GameObject [] AllButtons;
	public Text Description;
	public Text CaptionText;
	public Image CaptionImage;
    // Use this for initialization
    void Start()
    {
        Instance = this;
        if (BuyButton)
        {
            BuyButton.SetActive(false);
        }
        // The shop starts closed, and CloseShop also clears SelectedItem.
        CloseShop();
        CloseGetCurrency();
    }

    #region tricks choose functions
    /// <summary>
    /// Each Open method activates the grid panel and rebuilds it for its category. It then takes
    /// the caption image from its AllButtons entry and the caption text in Russian for RU,
    /// otherwise English.
    /// </summary>
    public void OpenDirtyTricks()
    {
        DirtyTricksPannel.SetActive(true);
        SelectedCategory = TypeAct.Dirty;
        InitSelectedCategory();
		CaptionImage.sprite = AllButtons[0].transform.GetChild(1).GetComponent<Image>().sprite;
		if (Lang.Selected == Language.RU)
		{
			CaptionText.text = Lang.DirtyTriksRU;
		}
		else
		{
			CaptionText.text = Lang.DirtyTriksEN;
		}
    }

    public void OpenBadTricks()
    {
        DirtyTricksPannel.SetActive(true);
        SelectedCategory = TypeAct.Bad;
        InitSelectedCategory();
		CaptionImage.sprite = AllButtons[1].transform.GetChild(1).GetComponent<Image>().sprite;
		if (Lang.Selected == Language.RU)
        {
            CaptionText.text = Lang.BeastlinessRU;
		}
		else
		{
			CaptionText.text = Lang.BeastlinessEN;
		}
    }

    public void OpenEvil()
    {
        DirtyTricksPannel.SetActive(true);
        SelectedCategory = TypeAct.Evel;
        InitSelectedCategory();
		CaptionImage.sprite = AllButtons[2].transform.GetChild(1).GetComponent<Image>().sprite;
		if (Lang.Selected == Language.RU)
        {
            CaptionText.text = Lang.AbominationRU;
		}
		else
		{
			CaptionText.text = Lang.AbominationEN;
		}
    }

    public void OpenGood()
    {
        DirtyTricksPannel.SetActive(true);
        SelectedCategory = TypeAct.Good;
        InitSelectedCategory();
		CaptionImage.sprite = AllButtons[3].transform.GetChild(1).GetComponent<Image>().sprite;
		if (Lang.Selected == Language.RU)
        {
            CaptionText.text = Lang.AmenitiesRU;
		}
		else
		{
			CaptionText.text = Lang.AmenitiesEN;
		}
	}

    public void OpenVeryGood()
    {
        DirtyTricksPannel.SetActive(true);
        SelectedCategory = TypeAct.VeryGood;
        InitSelectedCategory();
		CaptionImage.sprite = AllButtons[4].transform.GetChild(1).GetComponent<Image>().sprite;
		if (Lang.Selected == Language.RU)
        {
            CaptionText.text = Lang.UsefulnessRU;
		}
		else
		{
			CaptionText.text = Lang.UsefulnessEN;
		}
	}
    public void OpenBeautiful()
    {
        DirtyTricksPannel.SetActive(true);
        SelectedCategory = TypeAct.Beautiful;
        InitSelectedCategory();
		CaptionImage.sprite = AllButtons[5].transform.GetChild(1).GetComponent<Image>().sprite;
		if (Lang.Selected == Language.RU)
        {
            CaptionText.text = Lang.MiraclesRU;
		}
		else
		{
			CaptionText.text = Lang.MiraclesEN;
		}
	}

    #endregion


    public void BuySelectedItem()
    {
        if (SelectedItem != null)
        {
            // Price and currency are both indexed: Price by the next level (power + 1), the
            // currency balance by CurrencyType cast to int. For example, an act at power 0 costs
            // Price[1].
            if (SelectedItem.Price[SelectedItem.power + 1] <= GameInfo.Instance.Currency[(int)SelectedItem.CurrencyType])
            {
                GameInfo.Instance.Currency[(int)SelectedItem.CurrencyType] -= SelectedItem.Price[SelectedItem.power + 1];
                // The main panel is refreshed after the currency change, but only if one exists.
                if (MainPanel.Instance)
                {
                    MainPanel.Instance.Init();
                }

                GameInfo.Instance.BuyItemItself(SelectedItem);

                // Rebuilding the slots shows the new level and price and clears the selection, so
                // a second press does nothing until a slot is chosen again.
                InitAllItems();
            }
            else
            {
                OpenGetCurrency();
            }
        }


    }
    /// <summary>
    /// When power is below 3, the next level must be unlocked, meaning NeedLvlToOpen[power + 1] is
    /// at most GameInfo.Lvl. For example, power 1 with NeedLvlToOpen[2] = 5 and Lvl 4 hides the buy
    /// button, shows that level 5 is needed, and returns early. At power 3 or more the button is
    /// hidden and the maximal-upgrade text is shown.
    /// </summary>
    public void SelectItem(Act item)
    {
        SelectedItem = item;
        if(item.power < 3)
        {
            if(item.NeedLvlToOpen[item.power+1] <= GameInfo.Instance.Lvl)
            {
                BuyButton.gameObject.SetActive(true);
            }
            else
            {
                BuyButton.gameObject.SetActive(false);
                if (Lang.Selected == Language.RU)
                {
                    Description.text = Lang.NeedMoreLvlRU + item.NeedLvlToOpen[item.power + 1];
                }
                else
                {
                    Description.text = Lang.NeedMoreLvlEN + item.NeedLvlToOpen[item.power + 1];
                }
                return;
            }
        }
        else
        {
            BuyButton.gameObject.SetActive(false);
        }
        if (Lang.Selected == Language.RU)
        {
            if(SelectedItem.power >= 3)
            {
                Description.text = Lang.MaximalUpgradeRU;
            }
            else
            {
                Description.text = SelectedItem.DescriptionRU[SelectedItem.power + 1];
            }
        }
        else
        {
            if (SelectedItem.power >= 3)
            {
                Description.text = Lang.MaximalUpgradeEN;
            }
            else
            {
                Description.text = SelectedItem.DescriptionEN[SelectedItem.power + 1];
            }
        }
    }

    public void ClearOldInfo()
    {
        Description.text = string.Empty;
        BuyButton.SetActive(false);
        // Only slots under the GridLayoutGroup object are destroyed; GetComponentInChildren uses
        // the first GridLayoutGroup it finds.
        ShopSlot[] tmps = DirtyTricksPannel.GetComponentInChildren<GridLayoutGroup>().gameObject.GetComponentsInChildren<ShopSlot>();
        foreach (var tmp in tmps)
        {
            Destroy(tmp.gameObject);
        }
    }
    
    private void InitSelectedCategory()
    {
        ClearOldInfo();
        // Slots follow the order of AllActions. Each slot gets its act before InitInShop reads it,
        // and SetParent with false keeps the prefab's local scale inside the grid.
        foreach (var tmp in GameInfo.Instance.AllActions)
        {
            if(tmp.typeAct == SelectedCategory)
            {
                GameObject NewInstance = Instantiate(ShopSlotPrefab);
                NewInstance.GetComponent<ShopSlot>().BoundAct = tmp;
                NewInstance.transform.SetParent(DirtyTricksPannel.GetComponentInChildren<GridLayoutGroup>().gameObject.transform, false);
                NewInstance.GetComponent<ShopSlot>().InitInShop();

            }
        }
    }




    /// <summary>
    /// ShopSlot.SelectItem calls this before highlighting its own slot, so at most one highlight
    /// stays on.
    /// </summary>
    public void ClearAllSelected()
    {
        ShopSlot[] tmps = DirtyTricksPannel.GetComponentsInChildren<ShopSlot>();
        foreach (var tmp in tmps)
        {
            tmp.Selected.enabled = false;
        }
    }

    public void InitAllItems()
    {

        InitSelectedCategory();
        Description.text = string.Empty;
        BuyButton.gameObject.SetActive(false);
        SelectedItem = null;


    }

    public void CloseShop()
    {

        DirtyTricksPannel.SetActive(false);
        BuyButton.gameObject.SetActive(false);
        Description.gameObject.SetActive(false);
        CloseShopButton.SetActive(false);
        SelectedItem = null;
    }

	public void CloseGetCurrency()
	{
		GetCurrencyPanel.SetActive(false);
	}


	public void OpenGetCurrency()
	{
		GetCurrencyPanel.SetActive(true);
		InitByCoins();
	}

	/// <summary>
	/// This button is interactable only when InitByCoins found at least 20 crystals. After the
	/// trade the game is saved under "BGG" and the buttons are rechecked.
	/// </summary>
	public void Buy1000Coins()
	{
		GameInfo.Instance.Currency[(int)CurrencyType.Crystal] -= 20;
		GameInfo.Instance.Currency[(int)CurrencyType.Coins] += 1000;
		LoadSave.Instance.SaveGame("BGG");
		InitByCoins();
	}


	public void Buy5000Coins()
	{
		GameInfo.Instance.Currency[(int)CurrencyType.Crystal] -= 100;
		GameInfo.Instance.Currency[(int)CurrencyType.Coins] += 5000;
		LoadSave.Instance.SaveGame("BGG");
		InitByCoins();
	}

	/// <summary>
	/// Each exchange button is enabled only when its crystal cost is covered. For example, 50
	/// crystals enables the 1000-coin button and disables the 5000-coin one.
	/// </summary>
	public void InitByCoins()
	{
		if(GameInfo.Instance.Currency[(int)CurrencyType.Crystal] < 20)
		{
			Buy1000CoinsB.interactable = false;
		}
		else
		{
			Buy1000CoinsB.interactable = true;
		}
		if (GameInfo.Instance.Currency[(int)CurrencyType.Crystal] < 100)
		{
			Buy5000CoinsB.interactable = false;
		}
		else
		{			
			Buy5000CoinsB.interactable = true;
		}
	}

	public void OpenShop()
	{
		Description.gameObject.SetActive(true);
        CloseShopButton.SetActive(true);
        Description.text = string.Empty;
		// Opens on the first category by running AllButtons[0]'s click handlers, as if it were
		// pressed.
		AllButtons[0].GetComponent<Button>().onClick.Invoke();
	}

	public void GetFreeCrystal()
	{
        // Both the Advertiser and DayAward singletons must exist when this runs.
        Advertiser.Instance.ShowRewardedVideo();
        DayAward.Instance.RenewGetCrystalInfo();
    }
}
