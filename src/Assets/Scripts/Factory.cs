/*
 * Abstract base for spawners. Reset restores spawn timing between rounds; a full reset also
 * restores the difficulty multiplier and calls the subclass's AdditionalReset. Subclasses call
 * WakeUp to apply their SetDefaults.
 */
using UnityEngine;

public abstract class Factory : MonoBehaviour
{
	[SerializeField]
	public GameObject[] ToCreate;
	public float TimerUntilNextSpawn;
	public float SpawnTime = 1f;
	public float GameResetSpawnTime = 1f;
	public float SpawnDifficultyMultiplier = 0.99f;
	/// <summary>
	/// Value that SpawnDifficultyMultiplier returns to on a full reset.
	/// </summary>
	private float DspawnIncreaseMultiplier = 0.99f;

	public abstract void AdditionalReset();
	public abstract void SetDefaults();

	public void Reset(bool fullReset)
	{
		TimerUntilNextSpawn = 0f;
		SpawnTime = GameResetSpawnTime;
		if (fullReset)
		{
			SpawnDifficultyMultiplier = DspawnIncreaseMultiplier;
			AdditionalReset();
		}
	}

	protected void WakeUp()
	{
		SetDefaults();
	}
}
