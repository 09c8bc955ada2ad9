using UnityEngine;

/// <summary>
/// Transport used for multiplayer sessions.
/// </summary>
public enum MultiplayerMode {
    WiFi,
    Bluetooth,
    GameCenter, // ios only
};
