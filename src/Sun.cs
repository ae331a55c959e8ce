using UnityEngine;

/// <summary>
/// Правое действие. Солнце - даёт Power и монеты.
/// </summary>
public class Sun : Act
{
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
        // Only the coin table bounds the level. The power gain below does not read a table.
        if (power < 0 || power >= PrizeCoins.Length)
        {
            return;
        }
        // There is no shield check, so this gain cannot be blocked.
        base.Affect(power, IDPlayer);
        // Level 1 gives 10% of current power, 2 gives 25% and 3 gives 50%. Level 0 or any higher
        // level gives a flat 1. For example, 2.0 at level 3 gains 1.0.
        if (power == 1)
        {
            GivePower(PowerPanel.Instance.gameObject, 0.1f * PowerPanel.Instance.PowerNum);
        }
        else if (power == 2)
        {
            GivePower(PowerPanel.Instance.gameObject, 0.25f * PowerPanel.Instance.PowerNum);
        }
        else if (power == 3)
        {
            GivePower(PowerPanel.Instance.gameObject, 0.5f * PowerPanel.Instance.PowerNum);
        }
        else
        {
            GivePower(PowerPanel.Instance.gameObject, 1);
        }
        GiveCoins(PowerPanel.Instance.gameObject, PrizeCoins[power]);
        Debug.Log("Recive override action " + NameEN);
    }
}
