/// <summary>
/// Dwarf one-shot animation ids, including the changes between dwarf and heap forms.
/// </summary>
[System.Serializable]
enum CreatureDwarfAnimations : int
{
    None = 0,
    
    Attack,

    Hit,
    HitShort,

    Death,

    DwarfToHeap,
    HeapToDwarf,
    HeapDeath
}
