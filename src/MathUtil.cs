using UnityEngine;

public class MathUtil {
	/* Interpolate between a set of range to another one
	 * */
	public static float Interpolate(float val, float range1min, float range1max, float range2min, float range2max) {
		// Not clamped: values outside range1 extrapolate. For example, Interpolate(5, 0, 10, 100,
		// 200) = 150. Equal range1 bounds divide by zero, giving infinity or NaN.
		float t = (val-range1min) / (range1max - range1min);
		return range2min + t*(range2max - range2min);
	}
	
	/* Returns the distance between two 2d vectors
	 * */
	public static float Distance(Vector2 p1, Vector2 p2) {
		return (float) System.Math.Sqrt((p2.x - p1.x)*(p2.x - p1.x) + (p2.y - p1.y)*(p2.y - p1.y));
	}
	
	/* Returns the distance between two 2d vectors
	 * */
	public static float Distance(Vector3 p1, Vector3 p2) {
		return (float) System.Math.Sqrt((p2.x - p1.x)*(p2.x - p1.x) + (p2.y - p1.y)*(p2.y - p1.y));
	}
}
