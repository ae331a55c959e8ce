using UnityEngine;

/// <summary>
/// Левое действие. Слепой - применяется к выбранному игроку, может быть отражено щитом.
/// </summary>
public class Blind : Act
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
        // No level check. The base Affect uses the level only for the effect's lifetime.
        Act DefendAction = null;
        if (CheckShield(power, out DefendAction))
        {
            ShieldWork(DefendAction, IDPlayer);
            return;
        }
        // The only result is the visual effect, which lasts power + 1 seconds for Bad-type
        // actions.
        base.Affect(power, IDPlayer);
    }
}
