using UnityEngine;

/// <summary>
///  Правое действие. Мерси - дарит опыт и монеты.
/// </summary>
public class Mercy : Act
{
    public Mercy()
    {
    }

    void Start()
    {
    }

    /// <summary>
    /// Перед действие. Срабатывает только на себя.
    /// </summary>
    public override void PreAction()
    {
        // Self-only action fired immediately with no player choice.
        PlayersPanel.Instance.ActionToPlayer = this;
        Action();
    }

    /// <summary>
    /// Эффект полученного действия.
    /// </summary>
    /// <param name="power">Уровень действия.</param>
    /// <param name="IDPlayer">ID на которого применилось действие.</param>
    public override void Affect(int power, string IDPlayer)
    {
        // Both tables must cover the level, because both are read below.
        if (power < 0 || power >= PrizeXP.Length || power >= PrizeCoins.Length)
        {
            return;
        }
        // There is no shield check, so a Knight or Shield never blocks this action.
        base.Affect(power, IDPlayer);
        GiveXP(PowerPanel.Instance.gameObject, PrizeXP[power]);
        GiveCoins(PowerPanel.Instance.gameObject, PrizeCoins[power]);
        Debug.Log("Recive override action " + NameEN);
    }
}
