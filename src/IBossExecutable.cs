/*
 * A read-only description of a boss action; AfterWaitTimesRandom supplies several wait values.
 */
using UnityEngine;

public interface IBossExecutable
{
	#region Properties

	string AnimatorKey { get; }
	int Id { get; }
	float SwingTime { get; }
	float[] AfterWaitTimesRandom { get; }

	#endregion
}
