/// <summary>
/// Int-backed, serializable ids for looping card animations, with None at zero.
/// </summary>
[System.Serializable]
enum CardLoopAnimations : int
{
    None = 0,

    Idle,
    Digest
}
