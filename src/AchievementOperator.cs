/// <summary>
/// This is an enumerator of comparison operators used for configuring the evaluation of achievements.
/// </summary>
[System.Serializable]
public enum AchievementOperator
{
	/// <summary>
	/// The is we're trying to achieve an operand that is lesser than a value.
	/// </summary>
	LesserThan,

	/// <summary>
	/// The is we're trying to achieve an operand that is lesser than or equal than a value.
	/// </summary>
	LesserOrEqualThan,

	/// <summary>
	/// The is we're trying to achieve an operand that is greater than a value.
	/// </summary>
	GreaterThan,

	/// <summary>
	/// The is we're trying to achieve an operand that is greater than or equal than a value.
	/// </summary>
	GreaterOrEqualThan,

	/// <summary>
	/// The is we're trying to achieve an operand that is equal to a value.
	/// </summary>
	EqualTo
}
