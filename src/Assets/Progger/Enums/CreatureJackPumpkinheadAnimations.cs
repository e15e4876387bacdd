/// <summary>
/// One-shot ids for Jack Pumpkinhead, including a turn and side attacks; None is zero.
/// </summary>
[System.Serializable]
enum CreatureJackPumpkinheadAnimations : int
{
    None = 0,

    Turn,

    Attack,
    AttackLeft,
    AttackRight,

    Hit,
    HitShort,

    Death
}
