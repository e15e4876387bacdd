/// <summary>
/// Looping pumpkin creature animation ids, numbered the same as CreatureLoopAnimations.
/// </summary>
[System.Serializable]
enum CreaturePumpkinLoopAnimations : int
{
    None = 0,

    Idle,
    IdleAttack,
    Walk,
    Run
}
