/*
 * Returns modified copies of a Color, converts it to 0–255 vectors, and turns it grey by weighted
 * luminance.
 */
using UnityEngine;

public static class XColor {
	/// <summary>
	/// Color is a struct, so each Set method returns a new value that the caller must assign, as in
	/// c = c.SetA(0.5f).
	/// </summary>
	public static Color SetR(this Color c, float r) {
		return new Color( r, c.g, c.b, c.a );
	}
	public static Color SetG(this Color c, float g) {
		return new Color( c.r, g, c.b, c.a );
	}
	public static Color SetB(this Color c, float b) {
		return new Color( c.r, c.g, b, c.a );
	}
    public static Color SetA(this Color c, float a) {
        return new Color(c.r, c.g, c.b, a);
    }
	public static Vector3 ToVector3(this Color c) {
		return new Vector3( c.r, c.g, c.b );
	}
	public static Vector3 ToFullRGB(this Color c) {
		// Scales 0..1 to 0..255 and rounds, so 0.2 becomes 51.
		float r = Mathf.Round(c.r*255);
		float g = Mathf.Round(c.g*255);
		float b = Mathf.Round(c.b*255);
		
		return new Vector3(r, g, b);
	}

    public static Vector4 ToFullRGBA(this Color c) {
        float r = Mathf.Round(c.r * 255);
        float g = Mathf.Round(c.g * 255);
        float b = Mathf.Round(c.b * 255);
        float a = Mathf.Round(c.a * 255);

        return new Vector4(r, g, b, a);
    }
	public static string[] ToHex(this Color c) {
		Vector4 rgb = c.ToFullRGBA();
		return new [] { ((int)rgb.x).ToString("X"), ((int)rgb.y).ToString("X"), ((int)rgb.z).ToString("X"), ((int)rgb.w).ToString("X") };
	}
	public static Color Desaturate(this Color color){
		float r = color.r;
		float g = color.g;
		float b = color.b;

		// The three weights add up to 256, so dividing by 256 below keeps white at 1. Pure red
		// (1,0,0) becomes grey 76.8/256 = 0.3.
		float L = 76.8f * r + 151.04f * g + 28.16f * b;
		
		// With amount at 1, the mix reduces to L/256 for every channel; alpha is kept.
		float amount = 1;

		color.r = (L * amount + r * (1 - amount)) / 256.0f;
		color.g = (L * amount + g * (1 - amount)) / 256.0f;
		color.b = (L * amount + b * (1 - amount)) / 256.0f;
		
		return color;
	}
}
