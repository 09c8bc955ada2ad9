/*
 * Transition styles for switching menu pages, with NoneAnimate as the zero default.
 */
using UnityEngine;

public enum MenuPageChangeMode {
    NoneAnimate,
    Fade,
    Move,
    Scale,
    ScaleFade
};
