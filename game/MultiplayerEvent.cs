/*
 * Multiplayer event kinds for game flow, bullets, take-offs, crashes and level-ups.
 */
using UnityEngine;

public enum MultiplayerEvent {
    StartGame,
    PauseGame,
    ContinueGame,
    GoToScenarios,
    FireBullet,
    ResetBullet,
    PlainTakeOff,
    PlainCrash,
    LevelUP,
    PlainFlashCrash,
    RestartGame,
};
