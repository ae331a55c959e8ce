using UnityEngine;

/// <summary>
/// Левое действие. Вампир - отбирает у игрока Power.
/// </summary>
public class VampirePower : Act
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
        Act DefendAction = null;
        // No level check here, since the loss does not depend on the level.
        if (CheckShield(power, out DefendAction))
        {
            ShieldWork(DefendAction, IDPlayer);
            return;
        }
        base.Affect(power, IDPlayer);

        //Отнимаем у игрока Power.
        TakePower(PowerPanel.Instance.gameObject, 1);
        Debug.Log("Recive override action " + NameEN);
    }
}
