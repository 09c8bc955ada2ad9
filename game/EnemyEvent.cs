/*
 * Events in an enemy's life: destruction, start of movement and clearing.
 */
using UnityEngine;

public enum EnemyEvent {
    Destroy, 
    BeginMove,
    Clear
};
