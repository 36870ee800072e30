/*
 * Returns a copy of a Color with only alpha replaced.
 */
using UnityEngine;

public static class HelperAlpha {

	public static Color SetAlphaValue(this Color c, float a) {
		return new Color(c.r, c.g, c.b, a);
	}
}
