/// <summary>
/// Enemy movement styles; None has value zero, so it is the default.
/// </summary>
public enum EnemyMovingMode
{
	None,
	MovingToPoints,
	ChasingPlayer,
	MovingToPlayer
}
