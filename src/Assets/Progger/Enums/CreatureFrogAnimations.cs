/// <summary>
/// One-shot animation ids for the frog creature, in plain and Frog-suffixed variants.
/// </summary>
[System.Serializable]
enum CreatureFrogAnimations : int
{
    None = 0,

    Attack,
    AttackFrog,
    DeathFrog,

    Hit,

    HitShort,

    HitFrog,

    HitShortFrog,

    JumpFailFrog,

    Death
}
