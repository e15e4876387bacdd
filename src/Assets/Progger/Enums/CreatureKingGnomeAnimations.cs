/// <summary>
/// One-shot animation ids for the King Gnome creature; None equals zero.
/// </summary>
[System.Serializable]
enum CreatureKingGnomeAnimations : int
{
    None = 0,

    Destroy,
    Attack,
    Hit,
    HitShort,
    Death
}
