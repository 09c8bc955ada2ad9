/*
 * Unit movement patterns, numbered from 1, so a default zero matches none.
 */
using UnityEngine;

public enum BehaveType {
    Static = 1,
    PingMove = 2,
    PingPongMove = 3,
    PingPongHalfMove = 4,
};
