using UnityEngine;

/// <summary>
/// Левое действие. Рэкетир - нехороший человек, отнимает опыт.
/// </summary>
public class Gangster : Act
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
        // The singleton is checked through Unity's bool conversion, so a destroyed panel also
        // skips player selection.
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
        // Only the XP table bounds the level, since XP is the only thing taken.
        if (power < 0 || power >= PrizeXP.Length)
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
        //Отнимаем опыт.
        TakeXP(PowerPanel.Instance.gameObject, PrizeXP[power]);
        Debug.Log("Recive override action " + NameEN);
    }
}
