/// <summary>
/// Looping dwarf animation ids for both dwarf and heap forms; None is zero.
/// </summary>
[System.Serializable]
enum CreatureDwarfLoopAnimations : int
{
    None = 0,

    Idle,
    IdleAttack,
    Walk,

    HeapIdle,
    HeapWalk
}
