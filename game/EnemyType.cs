/*
 * Kinds of enemy object; Feul is the zero default value.
 */
using UnityEngine;

public enum EnemyType {
    Feul,
    Ship,
    Heli,
    Jet,
};
