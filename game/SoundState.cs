/*
 * Sound states, with Engine as the zero default and Silent as the last.
 */
using UnityEngine;

public enum SoundState {
    Engine,
    Refeuling,
    OverFeuling,
    FeulAlarm,
    Silent
};
