/// <summary>
/// Serializable int ids for message screens such as pause, win, loss, error prompts, profile
/// dialogs and comics; None (0) is the default value.
/// </summary>
[System.Serializable]
enum MessageGameInterfaces : int
{
    None = 0,

    ComlicatedLoader,

    PauseMessage,
    LooseMessage,
    WinMessage,
    StarsMessage,

    Options,
    ExitToMenuAsk,
    TellNoBattleAbout,
    DisplayError,
    CorruptedFileError,
    ExitToSystemAsk,
    BattleMessage,
    ProfileCreate,
    ProfileRename,
    DeleteProfileAsk,
    TellExistingProfileAbout,

    Comics1,
    Comics2
}
