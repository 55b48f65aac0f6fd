namespace coregame.engine.bonus
{
    /// <summary>
    /// Hero bonus kinds; the value is the bonusId of a prototype's "extraBoosts" entry.
    /// </summary>
    public enum BonusType
    {
        MoveSpeed = 1,
        MaxHp,
        Power,
        Armor,
        IgnoreArmor,
        Crit,
        Anticrit,
        Dodge,
        Antidodge
    }
}
