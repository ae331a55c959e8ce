using UnityEngine;


/// <summary>
/// Evil действие. Вампир - забирает часть опыта.
/// </summary>
public class VampireAllXP : Act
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
        // No table is read, so no bounds check is needed here.
        Act DefendAction = null;
        if (CheckShield(power, out DefendAction))
        {
            ShieldWork(DefendAction, IDPlayer);
            return;
        }
        base.Affect(power, IDPlayer);
        //Отнимаем XP.
        if (power == 1)
        {
            // Fixed XP losses: level 1 takes 30, 2 takes 50, 3 takes 75, and any other level,
            // including 0, takes 100.
            TakeXP(PowerPanel.Instance.gameObject, 30);
        }
        else if (power == 2)
        {
            TakeXP(PowerPanel.Instance.gameObject, 50);
        }
        else if (power == 3)
        {
            TakeXP(PowerPanel.Instance.gameObject, 75);
        }
        else
        {
            TakeXP(PowerPanel.Instance.gameObject, 100);
        }
        Debug.Log("Recive override action " + NameEN);
    }
}
