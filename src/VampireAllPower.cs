using UnityEngine;

/// <summary>
/// Evil действие. Вампир - забирает часть Power в зависимости от уровня действия.
/// </summary>
public class VampireAllPower : Act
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
        // No level check. Levels outside 1 to 3 fall to the flat branch below.
        Act DefendAction = null;
        if (CheckShield(power, out DefendAction))
        {
            ShieldWork(DefendAction, IDPlayer);
            return;
        }
        base.Affect(power, IDPlayer);
        //Отнимаем Power.
        if (power == 1)
        {
            // Level 1 takes 10% of current power, 2 takes 25% and 3 takes 50%. Any other level
            // takes a flat 1, shown as "-1000".
            TakePower(PowerPanel.Instance.gameObject, 0.1f * PowerPanel.Instance.PowerNum);
        }
        else if (power == 2)
        {
            TakePower(PowerPanel.Instance.gameObject, 0.25f * PowerPanel.Instance.PowerNum);

        }
        else if (power == 3)
        {
            TakePower(PowerPanel.Instance.gameObject, 0.5f * PowerPanel.Instance.PowerNum);
        }
        else
        {
            TakePower(PowerPanel.Instance.gameObject, 1f);
        }
        Debug.Log("Recive override action " + NameEN);
    }
}
