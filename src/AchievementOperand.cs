/// <summary>
/// This is an enumerator that represents the different values we can use to compare against a operator in order
/// to determine if an achievement was achieved.
/// </summary>
[System.Serializable]
public enum AchievementOperand
{
	/// <summary>
	/// Represents the amount of laps as an operand.
	/// </summary>
	Laps,

	/// <summary>
	/// Represents the amount of gems collected by the player as an operator.
	/// </summary>
	Gems,

	/// <summary>
	/// Represents the amount of traps dodged by the player as an operator.
	/// </summary>
	Traps,

    /// <summary>
    /// Represents the amount of asteroids destroyed by the Laser.
    /// </summary>
    AsteroidsDestroyed
}
