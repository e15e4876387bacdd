/// <summary>
/// Looping animation ids for the Dreven creature; None (0) is the default.
/// </summary>
[System.Serializable]
enum CreatureDrevenLoopAnimations : int
{
    None = 0,

    Idle,
    IdleAttack,
    Walk
}
