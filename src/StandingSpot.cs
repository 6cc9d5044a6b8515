/*
 * An x slot on a car floor, flagged while assigned to a passenger.
 */
using UnityEngine;

public class StandingSpot
{
	public StandingSpot(float xPos)
	{
		this.IsOccupied = false;
		this.Position = new Vector3(xPos, 0f, 0f);
	}

	// getters/setters
	public Vector3 Position { get; set; }
	public bool IsOccupied { get; set; }
}
