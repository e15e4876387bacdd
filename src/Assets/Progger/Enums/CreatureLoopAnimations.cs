/// <summary>
/// Looping generic creature animation ids, with None at zero as the default.
/// </summary>
[System.Serializable]
enum CreatureLoopAnimations : int
{
    None = 0,

    Idle,
    IdleAttack,
    Walk,
    Run
}
