using UnityEngine;

/// <summary>
/// Действие Buddy - даёт выбранному игроку монеты.
/// </summary>
public class Buddy : Act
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
        // There is no shield check, so this gift cannot be blocked.
        base.Affect(power, IDPlayer);


        //Даём игроку монеты.
        GiveCoins(PowerPanel.Instance.gameObject, PrizeCoins[power]);
    }
}
