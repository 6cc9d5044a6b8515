/*
 * Five-car train layout along x: car i spans -8 + 17i to -8 + 17(i + 1).
 */
using UnityEngine;

public class TrainBounds
{
	public const float LEFT_BOUND = -6.5f;
	public const float RIGHT_BOUND = 74.5f;
	public const float START_POS = -8f;
	public const float WIDTH_PER_CAR = 17f;
	public const float TRANSITION_BUFFER = 0.5f;
	public const float PLATFORM_WIDTH = 2f;
	public const int NUM_CARS = 5;
}
