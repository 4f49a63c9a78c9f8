/*
 * Lists the bindable input actions, with separate keyboard and gamepad values and Action fixed at
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System;

public enum KeyAction {
	Action = 0,
	Health,
	Eat,
	QuickTurnLeft,
	QuickTurnRight,
	GamepadAction,
	GamepadHealth,
	GamepadEat,
	GamepadQuickTurnLeft,
	GamepadQuickTurnRight,
	CenterGamepadCursor
}
