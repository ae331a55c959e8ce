using UnityEngine;

/// <summary>
/// Левое действие. Вор - отнимает у выбранного игрока монеты.
/// </summary>
public class Thief : Act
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
        // Only the coin table bounds the level.
        if (power < 0 || power >= PrizeCoins.Length)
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
        // Coins come from GivedCurrency[0] with no floor, so the balance may go negative.
        TakeCoins(PowerPanel.Instance.gameObject, PrizeCoins[power]);
    }
}
