/*
 * Stores two Point values, passed to the constructor, in private fields.
 */
using UnityEngine;

public class Box {

	private Point  B1;
	private Point  B2;

	public Box(Point b1, Point b2) {
		B1 = b1;
		B2 = b2;
	}
}
