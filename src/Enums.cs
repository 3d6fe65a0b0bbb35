/// <summary>
/// Serializable enums for the states and options the game switches on, such as camera, cooldown,
/// game mode, jet pack, movement, player and power-up states. Every enum here except MedalType
/// numbers its members from zero in declaration order.
/// </summary>
[System.Serializable]
public enum CameraState { Normal = 0, Bungee = 1 }

[System.Serializable]
public enum CooldownManagerState { Cooldown = 0, PerfectCooldown = 1, PostCooldown = 2, PenaltyCooldown = 3, Finished = 4 }

[System.Serializable]
public enum ElementHubState { CoolDowning = 0, Idle = 1 }

[System.Serializable]
public enum ElementResult { Defeat = 0, Draw = 1, Victory = 2 }

[System.Serializable]
public enum ElementTypes { Fire = 0, Water = 1, Wood = 2 }

[System.Serializable]
public enum GameManagerState { Idle = 0, Started = 1, Ended = 2, GameReset = 3, SuddenDeath = 4 }

[System.Serializable]
public enum GameMessageType { Normal = 0, Notification = 1, Warning = 2 }

[System.Serializable]
public enum GameModeState { FreeForAll = 0, TeamDeathMatch = 1, CaptureTheFruit = 2 }

[System.Serializable]
public enum JetPackState { Idle = 0, Opening = 1, Opened = 2, Dashing = 3, Closing = 4, Overheated = 5, JustRecovered = 6 }

[System.Serializable]
public enum KongregateAPIState { NOT_READY = 0, WAITING = 1, LOGIN_GUEST = 2, LOGIN_NORMAL = 3 }

[System.Serializable]
public enum MedalSystemState { Idle = 0 }

/// <summary>
/// Starts at 1 and has no zero member, so default(MedalType), which is 0, matches none of Bronze,
/// Silver or Gold.
/// </summary>
[System.Serializable]
public enum MedalType { Bronze = 1, Silver = 2, Gold = 3 }

[System.Serializable]
public enum MovementState { Idle = 0, Walking = 1, Running = 2, Teleporting = 3, Dragging = 4 }

[System.Serializable]
public enum OrbFacState { Active = 0, CoolDowning = 1 }

[System.Serializable]
public enum PlayerState { Idle = 0, Walk = 1, Run = 2, Dash = 3, Dizzy = 4, Bumped = 5, Dragged = 6 }

[System.Serializable]
public enum PocoBarState { Empty = 0, Reducing = 1, Filling = 2, Full = 3 }

[System.Serializable]
public enum PowerUpType { Idle = 0, InfiniteDash = 1, DoubleJump = 2, DoubleDamage = 3 }

[System.Serializable]
public enum SendingMessageMode { All = 0, Other = 1, Self = 2 }

[System.Serializable]
public enum WalletState { Idle = 0 }

/// <summary>
/// The first nine values form a 3x3 grid: value = row*3 + column, with rows top, middle, bottom and
/// columns left, center, right. For example, middleRight is 1*3 + 2 = 5. custom, at 9, lies outside
/// the grid.
/// </summary>
[System.Serializable]
public enum radarLocationValues {
	topLeft = 0,
	topCenter = 1,
	topRight = 2,
	middleLeft = 3,
	middleCenter = 4,
	middleRight = 5,
	bottomLeft = 6,
	bottomCenter = 7,
	bottomRight = 8,
	custom = 9
}
