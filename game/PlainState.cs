/*
 * States of a Plain, from ReadyToFly through Flying and Destroyed to the paused states.
 */
using UnityEngine;

public enum PlainState {
    ReadyToFly, 
    WaitForRestart,
    WaitForTap,
    Flying,
    Destroyed,
    Closed,
    EndLiteVersion,
    Paused,
    PausedOnCrash
};
