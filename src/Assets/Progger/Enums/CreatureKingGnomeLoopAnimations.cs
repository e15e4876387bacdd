/// <summary>
/// Looping animation ids for the King Gnome creature; None is zero.
/// </summary>
[System.Serializable]
enum CreatureKingGnomeLoopAnimations : int
{
    None = 0,

    Idle,
    IdleAttack,
    Walk
}
