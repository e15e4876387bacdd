/// <summary>
/// Looping frog animation ids in plain and Frog-suffixed forms; None is zero.
/// </summary>
[System.Serializable]
enum CreatureFrogLoopAnimations : int
{
    None = 0,

    IdleFrog,

    IdleAttack,
    IdleAttackFrog,

    Walk,
    WalkFrog,

    RunFrog
}
