/*
 * Holds an immutable 2D point with distance, exact equality and distance-to-line helpers. The
 * parameterless constructor leaves every field zero.
 */
using UnityEngine;

public class Point {

	public readonly float x;
	public readonly float y;
	public readonly Vector2 posVector;

	public Point () {

	}

	public Point (float cx, float cy) {
		this.x = cx;
		this.y = cy;
		this.posVector = new Vector2(x, y);
	}

	/// <summary>
	/// For example, (0,0) to (3,4) gives 5.
	/// </summary>
	public float Distance (Point p) {
		return Mathf.Sqrt(Mathf.Pow(this.x - p.x, 2) + Mathf.Pow(this.y - p.y, 2));
	}

	public bool isEqual (Point p) {
		// Exact float comparison with no tolerance.
		if (this.x == p.x && this.y == p.y) {
			return true;
		} else
			return false;
	}

	/// <summary>
	/// Measures from the line through the origin with direction l.lineVector by removing the
	/// projection. Point (1,1) with direction (1,0) leaves (0,1), so the distance is 1.
	/// </summary>
	public float DistanceToLine (Line l) {
		Vector2 unitDir = l.lineVector.normalized;
		float projLength = Vector2.Dot(this.posVector, unitDir);
		return (this.posVector - (projLength * unitDir)).magnitude;
	}

}
