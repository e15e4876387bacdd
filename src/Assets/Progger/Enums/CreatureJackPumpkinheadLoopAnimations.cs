/// <summary>
/// Looping animation ids for Jack Pumpkinhead; None (0) is the default value.
/// </summary>
[System.Serializable]
enum CreatureJackPumpkinheadLoopAnimations : int
{
    None = 0,

    Idle,
    IdleAttack,
    Walk
}
