/*
 * Steps from ExitGame through WaitForRespond to ResumeGame, with ExitGame as the zero default.
 */
using UnityEngine;

public enum ExtraTrailState {
    ExitGame, // idle state
    WaitForRespond,
    ResumeGame,
};
