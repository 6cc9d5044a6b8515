/*
 * Shared y-axis rotations that characters blend toward when idle, walking left or walking right.
 */
using UnityEngine;

public class Common
{
	public static Quaternion DEFAULT_ROTATION = Quaternion.Euler(0f, 180f, 0f);
	public static Quaternion LEFT_ROTATION = Quaternion.Euler(0f, -90f, 0f);
	public static Quaternion RIGHT_ROTATION = Quaternion.Euler(0f, 90f, 0f);
}
