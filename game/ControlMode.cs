/*
 * The three control schemes, with Tilt as the zero default.
 */
using UnityEngine;

public enum ControlMode {
    Tilt,
    Retro,
    Arrow
};
