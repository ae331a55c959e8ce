/*
 * Keeps a power value between 0 and 1, shows it on a fill image, and enables three tiers of action
 * buttons by fixed thresholds. Start loads power and speed from GameInfo. Update raises power by
 * SpeedPower every 0.3 s while StartTimer is set, and otherwise reapplies clamping and button
 * states when power was changed from outside. ReducePower spends a tier's cost. The Choose methods
 * rebuild a pop-up list of bought actions of one TypeAct next to the pressed button, or show an
 * "Empty" entry that hides the panel after 1.5 s.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PowerPanel : MonoBehaviour
{
    public static PowerPanel Instance { get; private set; }
    /// <summary>
    /// Each limit is both the power a tier needs to enable its buttons and the amount ReducePower
    /// removes for that tier. For example, at 0.6 the low and medium tiers are usable, and spending
    /// Medium leaves 0.03, which locks both.
    /// </summary>
    public const float MinimumPowerLimit = 0.22f;
    public const float MediumPowerLimit = 0.57f;
    /// <summary>
    /// Power is clamped to at most 1.0, so the high tier opens only when the bar is full, and
    /// spending it takes the bar down to zero.
    /// </summary>
    public const float HighPowerLimit = 1.0f;

    public GameObject ActionsPanel;
    public GameObject ActionPrefab;
    public GameObject GoodTricksB;
    public GameObject DirtyTriksB;
    public GameObject BadTriksB;
    public GameObject VeryGoodB;
    public GameObject EvelB;
    public GameObject BeautifulB;

    /// <summary>
    /// Current power, kept in 0..1 by CheckValid and used directly as the fill amount of
    /// PowerIndicatorIMG. Other code may write it; Update notices such changes through OldPowerNum.
    /// </summary>
    public float PowerNum;
    /// <summary>
    /// Added to PowerNum on each timer tick; Start overwrites this default with the value from
    /// GameInfo.
    /// </summary>
    public float SpeedPower = 0.01f;
    /// <summary>
    /// Time.time at which the next tick is due; each tick pushes it 0.3 s ahead.
    /// </summary>
    public float MyTime = 0f;


    /// <summary>
    /// Last power value seen by Update's change branch, used to detect writes made outside the
    /// timer.
    /// </summary>
    private float OldPowerNum;
    /// <summary>
    /// While true, Update adds SpeedPower every 0.3 s. With SpeedPower 0.01 the bar goes from 0 to
    /// full in 100 ticks, about 30 seconds.
    /// </summary>
    public bool StartTimer = false;
    // Instantiate point of action element
    public GameObject AbilityInstantiatePoint;

    public Image PowerIndicatorIMG;

    // Start is called before the first frame update
    void Start()
    {
        // Instance is set only in Start, so scripts reading PowerPanel.Instance before this runs
        // see null.
        Instance = this;
        // GameInfo.Instance must already exist here. The CalculateOpenedActions call below sets
        // the button states for the starting power before the first Update.
        PowerNum = GameInfo.Instance.Power;
        SpeedPower = GameInfo.Instance.SpeedPower;
        PowerIndicatorIMG.fillAmount = PowerNum;
        CalculateOpenedActions();

    }

    // Update is called once per frame
    void Update()
    {
        // MyTime starts at 0, so the first tick fires on the first frame the timer is on.
        if(StartTimer && MyTime <= Time.time)
        {
            MyTime = Time.time + 0.3f;
            PowerNum += SpeedPower;
            // Clamping comes before the buttons and fill are refreshed. For example, 0.995 plus
            // 0.01 becomes 1.0, which unlocks the high tier.
            CheckValid();
            CalculateOpenedActions();
            PowerIndicatorIMG.fillAmount = PowerNum;
        }
        else if(OldPowerNum != PowerNum)
        {
            // This branch runs on frames without a tick, including frames where the timer is on
            // but waiting. It catches values set from outside, such as ReducePower's result,
            // clamps them, and records the clamped value so the branch does not fire again.
            CheckValid();
            OldPowerNum = PowerNum;
            PowerIndicatorIMG.fillAmount = PowerNum;
            CalculateOpenedActions();
        }
    }

    /// <summary>
    /// Clamps PowerNum into 0..1. For example, 0.1 minus the low cost 0.22 gives -0.12, which
    /// becomes 0.
    /// </summary>
    public void CheckValid()
    {
        if (PowerNum > 1.0f)
        {
            PowerNum = 1.0f;
        }
        if (PowerNum < 0.0f)
        {
            PowerNum = 0.0f;
        }
    }

    /// <summary>
    /// Subtracts the tier's cost and refreshes the fill and buttons at once. The clamp to 0 follows
    /// on the next Update, when PowerNum no longer matches OldPowerNum. Any other Power value
    /// changes nothing but still refreshes the UI.
    /// </summary>
    public void ReducePower(Power power)
    {
        if(power == Power.Low)
        {
            PowerNum -= MinimumPowerLimit;
        }
        else if(power == Power.Medium)
        {
            PowerNum -= MediumPowerLimit;
        }
        else if (power == Power.High)
        {
            PowerNum -= HighPowerLimit;
        }
        PowerIndicatorIMG.fillAmount = PowerNum;
        CalculateOpenedActions();
    }

    /// <summary>
    /// Each tier is tested against its own limit, so lower tiers stay enabled whenever a higher one
    /// is. For example, power 0.3 enables the low buttons and disables medium and high.
    /// </summary>
    private void CalculateOpenedActions()
    {
        if(PowerNum >= MinimumPowerLimit)
        {
            ActivateLowPowerActions();
        }
        else
        {
            DeActivateLowPowerActions();
        }
        if (PowerNum >= MediumPowerLimit)
        {
            ActivateMediumPowerActions();
        }
        else
        {
            DeActivateMediumPowerActions();
        }
        if (PowerNum >= HighPowerLimit)
        {
            ActivateHighPowerActions();
        }
        else
        {
            DeActivateHighPowerActions();
        }
    }


    #region action btns
    /// <summary>
    /// Low tier is the good and dirty trick buttons, medium is bad and very good, and high is evil
    /// and beautiful. Each of these objects must carry a Button, since GetComponent is called on
    /// every refresh.
    /// </summary>
    private void ActivateLowPowerActions()
    {
        GoodTricksB.GetComponent<Button>().interactable = true;
        DirtyTriksB.GetComponent<Button>().interactable = true;
    }

    private void DeActivateLowPowerActions()
    {
        GoodTricksB.GetComponent<Button>().interactable = false;
        DirtyTriksB.GetComponent<Button>().interactable = false;
    }

    private void ActivateMediumPowerActions()
    {
        BadTriksB.GetComponent<Button>().interactable = true;
        VeryGoodB.GetComponent<Button>().interactable = true;
    }

    private void DeActivateMediumPowerActions()
    {
        BadTriksB.GetComponent<Button>().interactable = false;
        VeryGoodB.GetComponent<Button>().interactable = false;
    }

    private void ActivateHighPowerActions()
    {
        EvelB.GetComponent<Button>().interactable = true;
        BeautifulB.GetComponent<Button>().interactable = true;

    }

    private void DeActivateHighPowerActions()
    {
        EvelB.GetComponent<Button>().interactable = false;
        BeautifulB.GetComponent<Button>().interactable = false;

    }

    /// <summary>
    /// Each Choose method clears the panel, moves it to the pressed button's local position, then
    /// adds an entry for each bought action of its TypeAct. k counts the matches, so a category
    /// with no matches shows the single empty entry, just as an empty bought list does.
    /// </summary>
    public void ChooseDirtyTriks()
    {

        ClearActionPanel();
        ShowActionPanel(DirtyTriksB.transform.localPosition);
        if (GameInfo.Instance.ByedActions.Count > 0)
        {
            int k = 0;
            for(int i = 0; i<= GameInfo.Instance.ByedActions.Count-1; i++)
            {
                if (GameInfo.Instance.ByedActions[i].typeAct == TypeAct.Dirty)
                {
                    CreateActInstance(GameInfo.Instance.ByedActions[i]);
                    k++;
                }
            }
            if(k == 0)
            {
                CreateEmptyActInstance();
            }
        }
        else
        {
            CreateEmptyActInstance();
        }
    }

    public void ChooseGoodTriks()
    {
        ClearActionPanel();
        ShowActionPanel(GoodTricksB.transform.localPosition);
        if (GameInfo.Instance.ByedActions.Count > 0)
        {
            int k = 0;
            for (int i = 0; i <= GameInfo.Instance.ByedActions.Count - 1; i++)
            {
                if (GameInfo.Instance.ByedActions[i].typeAct == TypeAct.Good)
                {
                    CreateActInstance(GameInfo.Instance.ByedActions[i]);
                    k++;
                }
            }
            if (k == 0)
            {
                CreateEmptyActInstance();
            }
        }
        else
        {
            CreateEmptyActInstance();
        }
    }

    public void ChooseVeryGoodTriks()
    {
        ClearActionPanel();
        ShowActionPanel(VeryGoodB.transform.localPosition);
        if (GameInfo.Instance.ByedActions.Count > 0)
        {
            int k = 0;
            for (int i = 0; i <= GameInfo.Instance.ByedActions.Count - 1; i++)
            {
                if (GameInfo.Instance.ByedActions[i].typeAct == TypeAct.VeryGood)
                {
                    CreateActInstance(GameInfo.Instance.ByedActions[i]);
                    k++;
                }
            }
            if (k == 0)
            {
                CreateEmptyActInstance();
            }
        }
        else
        {
            CreateEmptyActInstance();
        }
    }

    public void ChooseBadTriks()
    {
        ClearActionPanel();
        ShowActionPanel(BadTriksB.transform.localPosition);
        if (GameInfo.Instance.ByedActions.Count > 0)
        {
            int k = 0;
            for (int i = 0; i <= GameInfo.Instance.ByedActions.Count - 1; i++)
            {
                if (GameInfo.Instance.ByedActions[i].typeAct == TypeAct.Bad)
                {
                    CreateActInstance(GameInfo.Instance.ByedActions[i]);
                    k++;
                }
            }
            if (k == 0)
            {
                CreateEmptyActInstance();
            }
        }
        else
        {
            CreateEmptyActInstance();
        }
    }

    public void ChooseBeautifulTriks()
    {
        ClearActionPanel();
        ShowActionPanel(BeautifulB.transform.localPosition);
        if (GameInfo.Instance.ByedActions.Count > 0)
        {
            int k = 0;
            for (int i = 0; i <= GameInfo.Instance.ByedActions.Count - 1; i++)
            {
                if (GameInfo.Instance.ByedActions[i].typeAct == TypeAct.Beautiful)
                {
                    CreateActInstance(GameInfo.Instance.ByedActions[i]);
                    k++;
                }
            }
            if (k == 0)
            {
                CreateEmptyActInstance();
            }
        }
        else
        {
            CreateEmptyActInstance();
        }
    }

    public void ChooseEvilTriks()
    {
        ClearActionPanel();
        ShowActionPanel(EvelB.transform.localPosition);
        if (GameInfo.Instance.ByedActions.Count > 0)
        {
            int k = 0;
            for (int i = 0; i <= GameInfo.Instance.ByedActions.Count - 1; i++)
            {
                if (GameInfo.Instance.ByedActions[i].typeAct == TypeAct.Evel)
                {
                    CreateActInstance(GameInfo.Instance.ByedActions[i]);
                    k++;
                }
            }
            if (k == 0)
            {
                CreateEmptyActInstance();
            }
        }
        else
        {
            CreateEmptyActInstance();
        }
    }
    #endregion

    public void ClearActionPanel()
    {

        // Inactive entries count too: the panel may be hidden when a new category opens.
        UIAct[] tmp = ActionsPanel.GetComponentsInChildren<UIAct>(true);
        if (tmp.Length > 0)
        {
            foreach (UIAct tmp_elem in tmp)
            {
                // Destroy takes effect at the end of the frame, so the old entries are still
                // children while the new ones are added in the same call.
                Destroy(tmp_elem.gameObject);
            }
        }
    }

	//Create action element instance in panel
	public void CreateActInstance(Act act)
	{
        Debug.Log("Action "+ act);
        GameObject ActionElement = Instantiate(ActionPrefab);
        // Passing false keeps the prefab's local layout instead of its world position.
        ActionElement.transform.SetParent(ActionsPanel.transform, false);
        ActionElement.GetComponent<UIAct>().AttachedAction = act;
		// Russian name for RU, and the English name for any other language.
		if (Lang.Selected == Language.RU)
		{
			ActionElement.GetComponent<UIAct>().Name.text = act.NameRU;
		}
		else
		{
			ActionElement.GetComponent<UIAct>().Name.text = act.NameEN;
		}
        ActionElement.GetComponent<UIAct>().IMG.sprite = act.Icon;
    }

    /// <summary>
    /// The empty entry gets no AttachedAction, and its image is made fully transparent so only the
    /// text shows.
    /// </summary>
    public void CreateEmptyActInstance()
    {
        GameObject ActionElement = Instantiate(ActionPrefab);
        ActionElement.transform.SetParent(ActionsPanel.transform, false);
        if (Lang.Selected == Language.RU)
        {
            ActionElement.GetComponent<UIAct>().Name.text = "Пусто";
        }
        else
        {
            ActionElement.GetComponent<UIAct>().Name.text = "Empty";
        }
        ActionElement.GetComponent<UIAct>().IMG.sprite = null;
        Color tmp_color = ActionElement.GetComponent<UIAct>().IMG.color;
        tmp_color.a = 0;
        ActionElement.GetComponent<UIAct>().IMG.color = tmp_color;
        
        // ShowActionPanel cancels this hide, so opening another category within 1.5 s keeps the
        // panel up.
        Invoke("HideActionPanel", 1.5f);

    }


    public void HideActionPanel()
    {
        ActionsPanel.SetActive(false);
    }

    public void ShowActionPanel(Vector3 position)
    {
        // Without this cancel, a hide still pending from an earlier empty category would close the
        // panel that was just opened.
        CancelInvoke("HideActionPanel");
        ActionsPanel.SetActive(true);
        ActionsPanel.transform.localPosition = position;
    }
}
