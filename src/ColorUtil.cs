using UnityEngine;

public class ColorUtil {
	/* Converts from a hue value to a Kuler palette sector id
	 * Input    (int) hue : 0...360
	 * Output   (int) id  : 0...360
	 * */
	public static int HueToKuler(int hue) {
		int result = Mathf.Max(0, hue % 360);
		
		if(hue <= 35) {
			// Piecewise linear stretch over six segments. For example, hue 30 maps to 30 × 60/35 =
			// 51.4, which rounds to 51.
			result = Map(hue, 0, 35, 0, 60);
		} else if(hue <= 60) {
			result = Map(hue, 35, 60, 60, 120);
		} else if(hue <= 135) {
			result = Map(hue, 60, 135, 120, 180);
		} else if(hue <= 225) {
			result = Map(hue, 135, 225, 180, 240);
		} else if(hue <= 275) {
			result = Map(hue, 225, 275, 240, 300);
		} else if(hue <= 360) {
			result = Map(hue, 275, 360, 300, 360);
		}
		
		return result;
	}
	
	/* Converts from a Kuler palette sector id to a hue value
	 * Input    (int) kuler : 0...360
	 * Output   (int) hue   : 0...360
	 * */
	public static int kulerToHue(int kuler) {
		// The breakpoints mirror HueToKuler with source and target ranges swapped.
		int result = Mathf.Max(0, kuler % 360);
		
		if(kuler <= 60) {
			result = Map(kuler,  0,  60,  0,  35);
		} else if(kuler <= 120) {
			result = Map(kuler, 60, 120, 35,  60);
		} else if(kuler <= 180) {
			result = Map(kuler, 120,180, 60, 135);
		} else if(kuler <= 240) {
			result = Map(kuler, 180,240,135, 225);
		} else if(kuler <= 300) {
			result = Map(kuler, 240,300,225, 275);
		} else if(kuler <= 360) {
			result = Map(kuler, 300,360,275, 360);
		}
		
		return result;
	}
	
	/* Remaps a value var from source range [a,b] to source range [c, d]
	 * Return (int) Value
	 * */
	static int Map (int v, int a, int b, int c, int d) {
		// Rounds to the nearest int. For example, Map(50, 35, 60, 60, 120) = 60 + 15 × 2.4 = 96.
		// Requires a != b.
		return Mathf.RoundToInt((c + (v - a) * ((float)(d - c) / (b - a))));
	}

	/*
 * Transforms a point of hsv coord to rgb
 * h [0.0 - 360.0]
 * s [0.0 - 1.0]
 * v [0.0 - 1.0]
 */
	public static Color HSVtoRGBColor(float hue, float sat, float val) {
		if(sat == 0) {
			return new Color(val, val, val, 1.0f); //Acromatic color (gray). Hue doesn't mind.
		}
		
		// i picks the 60° sector and f is the position within it. Hue 360 gives i = 0, the same as
		// hue 0.
		int i = Mathf.FloorToInt(hue/60)%6;
		float f = hue / 60 - Mathf.Floor(hue/60);
		
		float p = val * (1 - sat);
		float q = val * (1 - sat * f);
		float t = val * (1 - sat * (1 - f));
		
		// For example, hue 90, sat 1, val 1 gives i = 1, f = 0.5, q = 0.5 and p = 0, so (0.5, 1,
		// 0).
		if(i == 0) { return new Color(val, t, p, 1.0f);}
		if(i == 1) { return new Color(q, val, p, 1.0f); }
		if(i == 2) { return new Color(p, val, t, 1.0f); }
		if(i == 3) { return new Color(p, q, val, 1.0f); }
		if(i == 4) { return new Color(t, p, val, 1.0f); }
		
		return new Color (val, p, q, 1.0f);
	}

	/*
	 * Converts rgb color to hexadecimal value
	 * */
	public static int RGBtoHex(int r, int g, int b) {
		// With components 0–255 the shifted bits never overlap, so XOR equals OR. For example,
		// (255, 128, 0) gives 0xFF8000.
		return (r << 16) ^ (g << 8) ^ (b); 
	}
}
