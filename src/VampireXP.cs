using UnityEngine;

/// <summary>
/// Evil действие. Вампир - забирает у выбранного игрока часть опыта.
/// </summary>
public class VampireXP : Act
{
    void Start()
    {
    }

    /// <summary>
    /// Перед действие. Включается выбор игрока из игроков участвующих в игре.
    /// </summary>
    public override void PreAction()
    {
        if (PlayersPanel.Instance)
        {
            PlayersPanel.Instance.PleaseChoosePlayerForAction(this);
        }
    }

    /// <summary>
    /// Эффект полученного действия.
    /// </summary>
    /// <param name="power">Уровень действия.</param>
    /// <param name="IDPlayer">ID на которого применилось действие.</param>
    public override void Affect(int power, string IDPlayer)
    {
        // Only the XP table bounds the level.
        if (power < 0 || power >= PrizeXP.Length)
        {
            return;
        }
        Act DefendAction = null;
        if (CheckShield(power, out DefendAction))
        {
            ShieldWork(DefendAction, IDPlayer);
            return;
        }
        base.Affect(power, IDPlayer);

        //Забираем XP.
        TakeXP(PowerPanel.Instance.gameObject, PrizeXP[power]);
        Debug.Log("Recive override action " + NameEN);
    }
}
