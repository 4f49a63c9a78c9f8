/*
 * A serializable record of one level's settings, so JsonUtility and the Inspector can fill its
 * public fields. Any field without an initializer starts as null, zero or false.
 */
using UnityEngine;

[System.Serializable]
public class Level {
    public string name;
    public string description;
    public string scene;
    public string machineConfigString;
    public string code;
    public bool healthDecay;
    public float healthDecayFactor = .05f;
    public int totalOrders;
    public bool plainOrders;
    public bool junkPresent;
    public float croissantSpawnInterval = 5;
    public float timeLimit;
    public bool orderAddsTime;
    public int maxOrders;
    public string hint;
}
