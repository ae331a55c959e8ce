using UnityEngine;
using UnityEngine.UI;
using Photon;
using BrilliantBingo.Code.Infrastructure.Core;

/// <summary>Shop categories: Пакости, Гадости, Мерзости, Приятности, Полезности, Чудеса.</summary>
public enum TypeAct { Dirty, Bad, Evel, Good, VeryGood, Beautiful }

/// <summary>Power tier an action costs: PowerPanel's three limits.</summary>
public enum Power { Low, Medium, High }

/// <summary>Indexes GameInfo.Currency: 0 coins, 1 crystals.</summary>
public enum CurrencyType { Coins, Crystal }

/// <summary>
/// Класс-абстракция для действий, которые может использовать юзер. Определяет какие полдя должны быть у конкретного действия.
/// </summary>
public class Act : MonoBehaviour
{
    /// <summary>
    /// Иконка действия.
    /// </summary>
    public Sprite Icon;

    /// <summary>
    /// Картинка с эффектом действия.
    /// </summary>
    public GameObject SFXImage, SFXPrefab;

    /// <summary>
    /// Звук при действии.
    /// </summary>
    public AudioClip SFXAC;

    /// <summary>
    /// Тип действия.
    /// </summary>
    public TypeAct typeAct;

    /// <summary>
    /// Уровень необходимый для открытия данного действия. Всего 4 этапа прокачки.
    /// </summary>
    public int[] NeedLvlToOpen;

    /// <summary>
    /// Количество XP, который получит это действие при достижении 2-го, 3-го и 4-го этапа прокачки.
    /// </summary>
    public int[] PrizeXP;

    /// <summary>
    /// Количество Carma, который получит это действие при достижении 2-го, 3-го и 4-го этапа прокачки. Отрицательный тоже может быть.
    /// </summary>
    public int[] PrizeCarma;

    /// <summary>
    /// Количество Coins, который получит это действие при достижении 2-го, 3-го и 4-го этапа прокачки.
    /// </summary>
    public int[] PrizeCoins;

    /// <summary>
    /// Количество приза Power, который получит это действие при достижении 2-го, 3-го и 4-го этапа прокачки. Ставится из расчета/1000.
    /// </summary>
    public float[] PrizePower;

    /// <summary>
    /// Цена, за которую можно купить действие при достижении 2-го, 3-го и 4-го этапа прокачки.
    /// </summary>
    public int[] Price;

    /// <summary>
    /// Какая валюта начисляется этим действием, либо снимается, либо даётся влюбом варианте. Смотреть то куда назначается эта валюта на вкладке EFFECT.
    /// </summary>
    public CurrencyType CurrencyType;

    /// <summary>
    /// Значение действия. Уровень его прокачки.
    /// </summary>
    public int power;

    /// <summary>
    /// Необходимое количество Power при действии.
    /// </summary>
    public Power NeedPowerToUse;

    /// <summary>
    /// Имя действия по-русски.
    /// </summary>
    public string NameRU;

    /// <summary>
    /// Имя действия по-английски.
    /// </summary>
    public string NameEN;

    /// <summary>
    /// Описания действия по-русски. Длина - количество уровней прокачки.
    /// </summary>
    public string[] DescriptionRU;

    /// <summary>
    /// Описания действия по-английски. Длина - количество уровней прокачки.
    /// </summary>
    public string[] DescriptionEN;

    void Awake()
    {
    }

    /// <summary>
    /// Перед действие. Вызывается перед основным действием.
    /// </summary>
    public virtual void PreAction()
    {
    }

    /// <summary>
    /// Основное действие.
    /// </summary>
    public virtual void Action()
    {
        // The action goes out over the network before it is applied locally, so the local power is
        // reduced only after the send has been issued.
        SendActionPUN();
        DoActionAndShowSFX();
    }

    /// <summary>
    /// Показывает SFX эффект основного действия на выбранного игрока в зависимости от AffectedPlayer.
    /// </summary>
    /// <param name="isAction"></param>
    public void DoActionAndShowSFX(bool isAction = true)
    {
        // Power is paid before any visual check, so the cost is charged even when no effect image
        // is shown.
        PowerPanel.Instance.ReducePower(NeedPowerToUse);
        if (SFXAC != null && SFXImage != null)
        {
            SFXImage.GetComponent<AudioSource>().clip = SFXAC;
        }
        // Effects are drawn only while an action is pending in PlayersPanel.ActionToPlayer.
        // Self-only actions set it in PreAction before calling Action.
        if (SFXImage != null && PlayersPanel.Instance.ActionToPlayer != null)
        {
            if (PlayersPanel.Instance.AffectedPlayer != null)
            {
                // Player IDs are compared as strings, so AffectedPlayer.ID is converted with
                // ToString to match the UI entry's ID.
                for (int i = 0; i <= PlayersPanel.Instance.AllUIPlayers.Count - 1; i++)
                {
                    if (PlayersPanel.Instance.AllUIPlayers[i].ID == PlayersPanel.Instance.AffectedPlayer.ID.ToString())
                    {
                        FillParametres(PlayersPanel.Instance.AllUIPlayers[i].gameObject);
                    }
                }
            }
            else
            {
                // With no target chosen, a real action marks every listed player. Otherwise a
                // single effect is placed at the ability spawn point.
                if (isAction)
                {
                    for (int i = 0; i <= PlayersPanel.Instance.AllUIPlayers.Count - 1; i++)
                    {
                        FillParametres(PlayersPanel.Instance.AllUIPlayers[i].gameObject);
                    }
                }
                else
                {
                    FillParametres(PowerPanel.Instance.AbilityInstantiatePoint);
                }
            }
        }
    }

    /// <summary>
    /// Отправка данных основного действия по сети.
    /// </summary>
    public void SendActionPUN()
    {
        if (PlayersPanel.Instance.AffectedPlayer != null)
        {
            ClientServer.Instance.SendActionToPlayer(NameEN, power, PlayersPanel.Instance.AffectedPlayer);
        }
        else
        {
            ClientServer.Instance.SendAction(NameEN, power);
        }
    }   
	
    /// <summary>
    /// Отображает эффекты действия на определённом игроке.
    /// </summary>
    /// <param name="MasterGO"></param>
    public virtual void FillParametres(GameObject MasterGO)
    {
        // The popup is parented to the multiplayer panel with worldPositionStays false, then moved
        // 10 px to the right of the given player.
        GameObject SFXImageG = Instantiate(SFXImage);
        SFXImageG.transform.SetParent(DialogManager.Instance.MultiplayerPanel.transform, false);
        SFXImageG.GetComponent<RectTransform>().position = MasterGO.GetComponent<RectTransform>().position + new Vector3(10, 0, 0);
        SFXImageG.GetComponent<Image>().sprite = Icon;
        if (Lang.Selected == Language.RU)
        {
            SFXImageG.GetComponentInChildren<Text>().text = NameRU;
        }
        else
        {
            SFXImageG.GetComponentInChildren<Text>().text = NameEN;
        }

        // Every popup created here is destroyed after 3 seconds, so nothing has to clean it up
        // later.
        Destroy(SFXImageG, 3);

        // The prize tables are read from ActionToPlayer, not from this instance, and are indexed
        // by its power level. An empty table skips that prize, but a power level at or past the
        // table length is not guarded here.
        if (PlayersPanel.Instance.ActionToPlayer.PrizeXP.Length > 0)
        {
            // A zero or negative XP prize gives nothing and shows no popup.
            if (PlayersPanel.Instance.ActionToPlayer.PrizeXP[PlayersPanel.Instance.ActionToPlayer.power] > 0)
            {
                GameInfo.Instance.GivedXP += PlayersPanel.Instance.ActionToPlayer.PrizeXP[PlayersPanel.Instance.ActionToPlayer.power];
                //Показываем полученный опыт за действие.
                GameObject GiveXP = Instantiate(DialogManager.Instance.GiveXPImagePrefab);
                GiveXP.transform.SetParent(DialogManager.Instance.MultiplayerPanel.transform, false);
                GiveXP.GetComponent<RectTransform>().position = MasterGO.GetComponent<RectTransform>().position + new Vector3(-20, 0, 0);
                GiveXP.GetComponentInChildren<Text>().text = "+" + PlayersPanel.Instance.ActionToPlayer.PrizeXP[PlayersPanel.Instance.ActionToPlayer.power];

                Destroy(GiveXP, 3);
            }
        }
        if (PlayersPanel.Instance.ActionToPlayer.PrizeCarma.Length > 0)
        {
            // Karma is added before its sign is checked, so a negative prize lowers GivedCarma.
            // The sign only chooses the good or bad karma prefab.
            GameInfo.Instance.GivedCarma += PlayersPanel.Instance.ActionToPlayer.PrizeCarma[PlayersPanel.Instance.ActionToPlayer.power];
            GameObject Carma;
            if (PlayersPanel.Instance.ActionToPlayer.PrizeCarma[PlayersPanel.Instance.ActionToPlayer.power] > 0)
            {
                Carma = Instantiate(DialogManager.Instance.GoodCarmaImagePrefab);
            }
            else
            {
                Carma = Instantiate(DialogManager.Instance.BadCarmaImagePrefab);
            }
            Carma.transform.SetParent(DialogManager.Instance.MultiplayerPanel.transform, false);
            Carma.GetComponent<RectTransform>().position = MasterGO.GetComponent<RectTransform>().position + new Vector3(-20, -20, 0);
            // The karma text has no "+" prefix, so a negative value shows its own minus sign.
            Carma.GetComponentInChildren<Text>().text = PlayersPanel.Instance.ActionToPlayer.PrizeCarma[PlayersPanel.Instance.ActionToPlayer.power].ToString();

            Destroy(Carma, 3);
        }
        if (PlayersPanel.Instance.ActionToPlayer.PrizeCoins.Length > 0)
        {
            if (PlayersPanel.Instance.ActionToPlayer.PrizeCoins[PlayersPanel.Instance.ActionToPlayer.power] > 0)
            {
                GameInfo.Instance.Currency[0] += PlayersPanel.Instance.ActionToPlayer.PrizeCoins[PlayersPanel.Instance.ActionToPlayer.power];
                //Показываем полученные деньги за действие.
                GameObject GiveCoins = Instantiate(DialogManager.Instance.GiveCoinsImagePrefab);
                GiveCoins.transform.SetParent(DialogManager.Instance.MultiplayerPanel.transform, false);
                // Popups stack 20 px apart below the player: XP at y 0, karma at -20, coins at
                // -40, power at -60, all at x -20.
                GiveCoins.GetComponent<RectTransform>().position = MasterGO.GetComponent<RectTransform>().position + new Vector3(-20, -20 - 20, 0);
                GiveCoins.GetComponentInChildren<Text>().text = "+" + PlayersPanel.Instance.ActionToPlayer.PrizeCoins[PlayersPanel.Instance.ActionToPlayer.power];

                Destroy(GiveCoins, 3);
            }
        }
        if (PlayersPanel.Instance.ActionToPlayer.PrizePower.Length > 0)
        {
            if (PlayersPanel.Instance.ActionToPlayer.PrizePower[PlayersPanel.Instance.ActionToPlayer.power] > 0)
            {
                // PrizePower is stored divided by 1000. For example, 0.05 adds 0.05 to PowerNum.
                PowerPanel.Instance.PowerNum += PlayersPanel.Instance.ActionToPlayer.PrizePower[PlayersPanel.Instance.ActionToPlayer.power];
                //Показываем полученное количество Power.
                GameObject GivePower = Instantiate(DialogManager.Instance.GivePowerImagePrefab);
                GivePower.transform.SetParent(DialogManager.Instance.MultiplayerPanel.transform, false);
                GivePower.GetComponent<RectTransform>().position = MasterGO.GetComponent<RectTransform>().position + new Vector3(-20, -20 - 20 - 20, 0);
                // The power popup shows the value times 1000, so a prize of 0.05 reads "+50".
                GivePower.GetComponentInChildren<Text>().text = "+" + PlayersPanel.Instance.ActionToPlayer.PrizePower[PlayersPanel.Instance.ActionToPlayer.power] * 1000;

                Destroy(GivePower, 3);
            }
        }
    }

    /// <summary>
    /// Проверяет на наличие щитов, пападу блокирок и т.д.
    /// </summary>
    /// <param name="pow"></param>
    /// <param name="DefendAction"></param>
    /// <returns></returns>
    public virtual bool CheckShield(int pow, out Act DefendAction)
    {
        // Knight is checked before Shield. Shield is consulted only when no Knight is among the
        // applied actions, even if the Knight does not resist this action.
        Act ForceActionKnight = GetShieldActions("Knight");
        Act ForceActionShield = GetShieldActions("Shield");
        if (ForceActionKnight != null)
        {
            if (ForceActionKnight.CheckShieldResistance(this, pow))
            {
                DefendAction = ForceActionKnight;
                return true;
            }
        }
        else if (ForceActionShield != null)
        {
            if (ForceActionShield.CheckShieldResistance(this, pow))
            {
                DefendAction = ForceActionShield;
                return true;
            }
        }
        // The out parameter must be assigned on every path, so it is null whenever nothing blocks
        // the action.
        DefendAction = null;
        return false;
    }

    /// <summary>
    /// Что делать если был получен щит и т.д.
    /// </summary>
    /// <param name="DefendAction"></param>
    /// <param name="IDPlayer"></param>
    public virtual void ShieldWork(Act DefendAction, string IDPlayer)
    {
        // Draws the defender's icon 30 px right of the player and the blocked action's icon 10 px
        // right, both for 3 seconds. If the ID matches no player, nothing is shown.
        for (int j = 0; j <= PlayersPanel.Instance.AllUIPlayers.Count - 1; j++)
        {
            if (PlayersPanel.Instance.AllUIPlayers[j].ID == IDPlayer)
            {
                //Отображение рыцаря
                GameObject DenySFXImage = Instantiate(DefendAction.SFXImage);
                DenySFXImage.transform.SetParent(DialogManager.Instance.MultiplayerPanel.transform, false);
                DenySFXImage.GetComponent<RectTransform>().position = PlayersPanel.Instance.AllUIPlayers[j].gameObject.GetComponent<RectTransform>().position + new Vector3(30, 0, 0);
                DenySFXImage.GetComponent<Image>().sprite = DefendAction.Icon;
                if (Lang.Selected == Language.RU)
                {
                    DenySFXImage.GetComponentInChildren<Text>().text = DefendAction.NameRU;
                }
                else
                {
                    DenySFXImage.GetComponentInChildren<Text>().text = DefendAction.NameEN;
                }
                Destroy(DenySFXImage, 3);

                GameObject SFXImageG = Instantiate(SFXImage);
                SFXImageG.transform.SetParent(DialogManager.Instance.MultiplayerPanel.transform, false);
                SFXImageG.GetComponent<RectTransform>().position = PlayersPanel.Instance.AllUIPlayers[j].gameObject.GetComponent<RectTransform>().position + new Vector3(10, 0, 0);
                SFXImageG.GetComponent<Image>().sprite = this.Icon;
                if (Lang.Selected == Language.RU)
                {
                    SFXImageG.GetComponentInChildren<Text>().text = NameRU;
                }
                else
                {
                    SFXImageG.GetComponentInChildren<Text>().text = NameEN;
                }
                Destroy(SFXImageG, 3);
            }
        }
    }

    /// <summary>
    /// Проверяет резистентность принятых действий к действию.
    /// </summary>
    /// <param name="forceAction"></param>
    /// <param name="power"></param>
    /// <returns></returns>
    public virtual bool CheckShieldResistance(Act forceAction, int power)
    {
        // The base implementation never resists. Defending actions override this to block.
        return false;
    }

    /// <summary>
    /// Возвращает действие типа Shield по названию
    /// </summary>
    /// <param name="nameAct"></param>
    /// <returns></returns>
    public Act GetShieldActions(string nameAct)
    {
        // Returns the first applied action whose English name matches exactly, or null when the
        // list is empty or has no match.
        if (GameInfo.Instance.ApplyActions.Count > 0)
        {
            for (int i = 0; i <= GameInfo.Instance.ApplyActions.Count - 1; i++)
            {
                if (GameInfo.Instance.ApplyActions[i].NameEN == nameAct)
                {
                    return GameInfo.Instance.ApplyActions[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Эффект полученного действия(по-умолчанию).
    /// </summary>
    /// <param name="power"></param>
    /// <param name="IDPlayer"></param>
    public virtual void Affect(int power, string IDPlayer)
    {
        Debug.Log("Recive action " + NameEN);
        // The full-screen effect is placed at the panel origin.
        GameObject GOStart = Instantiate(SFXPrefab);
        GOStart.transform.SetParent(DialogManager.Instance.MultiplayerPanel.transform, false);
        GOStart.GetComponent<RectTransform>().position = new Vector3(0, 0, 0);
        if (typeAct == TypeAct.Good)
        {
            // Good, Bad and Evel effects last power + 1 seconds. For example, level 2 lasts 3
            // seconds.
            Destroy(GOStart, power + 1);
        }
        else if (typeAct == TypeAct.Bad || typeAct == TypeAct.Evel)
        {
            Destroy(GOStart, power + 1);
        }
        else
        {
            // Every other type keeps the effect for 1 second only.
            Destroy(GOStart, 1);
        }

        for (int i = 0; i <= PlayersPanel.Instance.AllUIPlayers.Count - 1; i++)
        {
            if (PlayersPanel.Instance.AllUIPlayers[i].ID == IDPlayer)
            {
                GameObject SFXImageG = Instantiate(SFXImage);
                SFXImageG.transform.SetParent(DialogManager.Instance.MultiplayerPanel.transform, false);
                SFXImageG.GetComponent<RectTransform>().position = PlayersPanel.Instance.AllUIPlayers[i].gameObject.GetComponent<RectTransform>().position + new Vector3(10, 0, 0);
                SFXImageG.GetComponent<Image>().sprite = this.Icon;
                if (Lang.Selected == Language.RU)
                {
                    SFXImageG.GetComponentInChildren<Text>().text = NameRU;
                }
                else
                {
                    SFXImageG.GetComponentInChildren<Text>().text = NameEN;
                }

                Destroy(SFXImageG, 3);
            }
        }
    }

    /// <summary>
    /// Забирается опыт.
    /// </summary>
    /// <param name="parentObj"></param>
    /// <param name="numToDecrement"></param>
    public void TakeXP(GameObject parentObj, int numToDecrement)
    {
        // Subtracts from GivedXP with no floor, so the total can go below zero. parentObj is not
        // used; the popup sits 20 px left of the multiplayer panel.
        GameInfo.Instance.GivedXP -= numToDecrement;
        GameObject TakeXP = Instantiate(DialogManager.Instance.GiveXPImagePrefab);
        TakeXP.transform.SetParent(DialogManager.Instance.MultiplayerPanel.transform, false);
        TakeXP.GetComponent<RectTransform>().position = DialogManager.Instance.MultiplayerPanel.gameObject.GetComponent<RectTransform>().position + new Vector3(-20, 0, 0);
        TakeXP.GetComponentInChildren<Text>().text = "-" + numToDecrement;
        TakeXP.GetComponentInChildren<Text>().color = Color.red;

        Destroy(TakeXP, 3);
    }

    /// <summary>
    /// Отнимаются монеты.
    /// </summary>
    /// <param name="parentObj"></param>
    /// <param name="numToDecrement"></param>
    public void TakeCoins(GameObject parentObj, int numToDecrement)
    {
        // Coins are taken from GivedCurrency[0] with no floor check.
        GameInfo.Instance.GivedCurrency[0] -= numToDecrement;
        GameObject TakeCoins = Instantiate(DialogManager.Instance.GiveCoinsImagePrefab);
        TakeCoins.transform.SetParent(DialogManager.Instance.MultiplayerPanel.transform, false);
        TakeCoins.GetComponent<RectTransform>().position = DialogManager.Instance.MultiplayerPanel.gameObject.GetComponent<RectTransform>().position + new Vector3(-20, -20, 0);
        TakeCoins.GetComponentInChildren<Text>().text = "-" + numToDecrement;
        TakeCoins.GetComponentInChildren<Text>().color = Color.red;

        Destroy(TakeCoins, 3);
    }

    /// <summary>
    /// Отнимается определённое количество Power.
    /// </summary>
    /// <param name="parentObj"></param>
    /// <param name="numToDecrement"></param>
    public void TakePower(GameObject parentObj, float numToDecrement)
    {
        // The amount is in the /1000 scale. For example, 0.3 is subtracted and shown as "-300".
        PowerPanel.Instance.PowerNum -= numToDecrement;
        GameObject TakePower = Instantiate(DialogManager.Instance.GivePowerImagePrefab);
        TakePower.transform.SetParent(DialogManager.Instance.MultiplayerPanel.transform, false);
        TakePower.GetComponent<RectTransform>().position = DialogManager.Instance.MultiplayerPanel.gameObject.GetComponent<RectTransform>().position + new Vector3(-20, -20 - 20, 0);
        TakePower.GetComponentInChildren<Text>().text = "-" + numToDecrement * 1000;
        TakePower.GetComponentInChildren<Text>().color = Color.red;

        Destroy(TakePower, 3);
    }

    /// <summary>
    /// Даётся опыт.
    /// </summary>
    /// <param name="parentObj"></param>
    /// <param name="numToIncrement"></param>
    public void GiveXP(GameObject parentObj, int numToIncrement)
    {
        // Mirrors TakeXP with a green "+" popup.
        GameInfo.Instance.GivedXP += numToIncrement;
        GameObject GiveXP = Instantiate(DialogManager.Instance.GiveXPImagePrefab);
        GiveXP.transform.SetParent(DialogManager.Instance.MultiplayerPanel.transform, false);
        GiveXP.GetComponent<RectTransform>().position = DialogManager.Instance.MultiplayerPanel.gameObject.GetComponent<RectTransform>().position + new Vector3(-20, 0, 0);
        GiveXP.GetComponentInChildren<Text>().text = "+" + numToIncrement;
        GiveXP.GetComponentInChildren<Text>().color = Color.green;

        Destroy(GiveXP, 3);
    }

    /// <summary>
    /// Даются монеты.
    /// </summary>
    /// <param name="parentObj"></param>
    /// <param name="numToIncrement"></param>
    public void GiveCoins(GameObject parentObj, int numToIncrement)
    {
        // Coins are added to GivedCurrency[0], the same slot TakeCoins subtracts from.
        GameInfo.Instance.GivedCurrency[0] += numToIncrement;
        GameObject GiveCoins = Instantiate(DialogManager.Instance.GiveCoinsImagePrefab);
        GiveCoins.transform.SetParent(DialogManager.Instance.MultiplayerPanel.transform, false);
        GiveCoins.GetComponent<RectTransform>().position = DialogManager.Instance.MultiplayerPanel.gameObject.GetComponent<RectTransform>().position + new Vector3(-20, -20, 0);
        GiveCoins.GetComponentInChildren<Text>().text = "+" + numToIncrement;
        GiveCoins.GetComponentInChildren<Text>().color = Color.green;

        Destroy(GiveCoins, 3);
    }

    /// <summary>
    /// Даётся определённое количество Power.
    /// </summary>
    /// <param name="parentObj"></param>
    /// <param name="numToIncrement"></param>
    public void GivePower(GameObject parentObj, float numToIncrement)
    {
        // The amount is in the /1000 scale. For example, 1 shows "+1000".
        PowerPanel.Instance.PowerNum += numToIncrement;
        GameObject GivePower = Instantiate(DialogManager.Instance.GivePowerImagePrefab);
        GivePower.transform.SetParent(DialogManager.Instance.MultiplayerPanel.transform, false);
        GivePower.GetComponent<RectTransform>().position = DialogManager.Instance.MultiplayerPanel.gameObject.GetComponent<RectTransform>().position + new Vector3(-20, -20 - 20, 0);
        GivePower.GetComponentInChildren<Text>().text = "+" + numToIncrement * 1000;
        GivePower.GetComponentInChildren<Text>().color = Color.green;

        Destroy(GivePower, 3);
    }
}
