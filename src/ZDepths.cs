/*
 * Z depth per layer; the scenery uses CLOUDS, HILLS and TREES.
 */
using UnityEngine;

public class ZDepths
{
	public const int SKY = 10;
	public const int CLOUDS = 9;
	public const int HILLS = 8;
	public const int GROUND = 7;
	public const int TRAIN = 6;
	public const int PASSENGERS = 5;
	public const int CONDUCTOR = 4;
	public const int UI = 0;
	public const int TREES = -3;
}
