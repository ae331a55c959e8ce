using UnityEngine;

/// <summary>
/// Левое действие. Вымогатель - отнимает у выбранного игрока Power.
/// </summary>
public class Extortionist : Act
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
        // The level must index PrizePower, which is stored divided by 1000.
        if (power < 0 || power >= PrizePower.Length)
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

        // Takes the table value. For example, 0.2 shown as "-200".
        TakePower(PowerPanel.Instance.gameObject, PrizePower[power]);
    }
}
