/*
 * Pauses a battle by setting Global._isGamePaused and a time scale of 0, and unpauses it by
 * restoring scale 1. On each frame of an unpaused battle with no tutorial showing, a lost window
 * focus pauses the game and shows the pause message. Pressing Escape pauses it and asks about
 * leaving for the menu.
 */
using System;
using System.Collections;
using UnityEngine;

// The pause of a battle: the game clock stops (NPCs, towers, waves and tweens with it) until it is unset.
[Serializable]
public class c_GameController_Base : MonoBehaviour
{
    public virtual void c_GameController_Base_command_setGamePauseInBattleMode()
    {
        // Has no effect outside a battle or when the game is already paused.
        if (Global._isBattleGoingRightNow && !Global._isGamePaused)
        {
            Global._isGamePaused = true;
            Time.timeScale = 0;
        }
    }

    public virtual void c_GameController_Base_command_unsetGamePauseInAllMode()
    {
        // Works in any mode and always restores scale 1, not any earlier value.
        if (Global._isGamePaused)
        {
            Global._isGamePaused = false;
            Time.timeScale = 1;
        }
    }

    public virtual void Update()
    {
        if (!Global._isBattleGoingRightNow || Global._isGamePaused || Global._isTutorialShowing)
        {
            return;
        }
        if (!Global._isGameFocused)
        {
            c_GameController_Base_command_setGamePauseInBattleMode();
            Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "PauseMessage");
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            c_GameController_Base_command_setGamePauseInBattleMode();
            Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "ExitToMenuAsk");
        }
    }
}
