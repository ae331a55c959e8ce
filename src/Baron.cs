using UnityEngine;

/// <summary>
/// Левое действие. Барон - отнимает у игрока Power, монеты и опыт.
/// </summary>
public class Baron : Act
{
    void Start()
    {

    }

    /// <summary>
    /// Перед действие. Срабатывает только на себя.
    /// </summary>
    public override void PreAction()
    {

        // A self-only action: it skips player choice, sets itself as the pending action and fires
        // at once.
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
        // Rejects levels outside both the coin and XP tables before anything is shown, so a bad
        // level has no effect at all.
        if (power < 0 || power >= PrizeCoins.Length || power >= PrizeXP.Length)
        {
            return;
        }
        Act DefendAction = null;
        // A block shows the defender and stops here, so no loss is applied.
        if (CheckShield(power, out DefendAction))
        {
            ShieldWork(DefendAction, IDPlayer);
            return;
        }
        base.Affect(power, IDPlayer);

        //Отнимаем у игрока монеты и power.
        if (power == 1)
        {
            // Takes a share of the current power. Level 1 takes 10%, 2 takes 15%, 3 takes 20%, and
            // 0 or any other level takes 25%. For example, 4.0 at level 2 loses 0.6, shown as
            // "-600".
            TakePower(PowerPanel.Instance.gameObject, 0.1f * PowerPanel.Instance.PowerNum);
        }
        else if (power == 2)
        {
            TakePower(PowerPanel.Instance.gameObject, 0.15f * PowerPanel.Instance.PowerNum);
        }
        else if (power == 3)
        {
            TakePower(PowerPanel.Instance.gameObject, 0.2f * PowerPanel.Instance.PowerNum);
        }
        else
        {
            TakePower(PowerPanel.Instance.gameObject, 0.25f * PowerPanel.Instance.PowerNum);
        }
        TakeCoins(PowerPanel.Instance.gameObject, PrizeCoins[power]);

        //Отнимаем опыт.
        TakeXP(PowerPanel.Instance.gameObject, PrizeXP[power]);
        Debug.Log("Recive override action " + NameEN);
    }
}
