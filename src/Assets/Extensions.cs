using UnityEngine;

public static class Extensions {
	/* main use: before
			if (val > 0) return 1;
			if (val < 0) return -1;
			return 0; 
	   after
	   		return val.Normalized();
	*/
	public static float Normalized(this float f, bool withoutZero = false) {
		if (!withoutZero) {
			// Returns -1, 0 or 1.
			return f == 0 ? 0 : f>0 ? 1 : -1;
		}
		else {
			// Zero counts as positive, so this never returns 0.
			return f == 0 ? 1 : f>0 ? 1 : -1;
		}
	}

	public static Vector2 ToVector2(this Vector3 vector3) {
		return new Vector2(vector3.x, vector3.y);
	}
}
