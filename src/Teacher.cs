using UnityEngine;

/// <summary>
/// Правое действие. Учитель - даёт выбранному игроку опыт и монеты.
/// </summary>
public class Teacher : Act
{
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Перед действие. Включается выбор игрока из игроков участвующих в игре.
    /// </summary>
    public override void PreAction()
    {
        // The target is chosen first. The action is sent only after a player is picked.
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
        // Both tables must cover the level, because both are read below.
        if (power < 0 || power >= PrizeXP.Length || power >= PrizeCoins.Length)
        {
            return;
        }
        // There is no shield check, so a Knight or Shield never blocks this gift.
        base.Affect(power, IDPlayer);
        GiveXP(PowerPanel.Instance.gameObject, PrizeXP[power]);
        GiveCoins(PowerPanel.Instance.gameObject, PrizeCoins[power]);
        Debug.Log("Recive override action " + NameEN);
    }
}
