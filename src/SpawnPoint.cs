/*
 * Marks a spawn location with a team and with flags for power-up use and occupancy. A reposition
 * claim lasts about one second: the setter starts a one-second countdown, and Update clears the
 * flag when it runs out.
 */
using UnityEngine;

[System.Serializable]
public class SpawnPoint : MonoBehaviour
{
	public bool isPowerUp;

	public bool isTaken;

	public	int team;

	private bool isTakenByReposition;

	private float repositionCountdown;

	public SpawnPoint()
	{
	}

	public virtual void Update()
	{
		if (!isTakenByReposition) return;

		if (repositionCountdown > 0)
		{
			repositionCountdown -= Time.deltaTime;

			return;
		}

		repositionCountdown = 0;

		isTakenByReposition = false;
	}

	#region GetterAndSetter

	public virtual bool GetIsPowerUp() => isPowerUp;

	public virtual int GetTeam() => team;

	public virtual bool GetIsTaken() => isTaken;

	[RPC()]
	public virtual void SetIsTaken(bool isTaken) => this.isTaken = isTaken;

	public virtual bool GetIsTakenByReposition() => isTakenByReposition;

	[RPC()]
	public virtual void SetIsTakenByReposition(bool isTaken)
	{
		isTakenByReposition = isTaken;
		repositionCountdown = 1;
	}
	#endregion
	public new virtual void Main()
	{
	}
}
