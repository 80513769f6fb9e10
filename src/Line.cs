/*
 * Models a 2D line through two points as the equation a*x + b*y = k, and also as slope m and
 * intercept c when it is not vertical. The constructor derives every field once, and all later
 * queries read these readonly values. The intersection search drives everything else: segment and
 * line tests count its results, and it relies on Det, Distance and the solve-for-x/y helpers.
 * Vertical lines are marked by m equal to positive infinity, and each method branches on that.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
using System.Collections.Generic;
using UnityEngine.UI;

public class Line
{//(Ax+By=k)	- L(A, B, C)	

	public readonly Point p1;
	public readonly Point p2;

	/// <summary>
	/// Absolute tolerance for treating a value as zero in the slope, determinant and distance
	/// checks.
	/// </summary>
	public readonly float e;

	public readonly float a;
	public readonly float b;
	public readonly float k;

	public readonly float m;
	public readonly float c;

	public readonly float lengthL;
	public readonly float dx;
	public readonly float dy;
	public readonly Vector2 lineVector;

	/// <summary>
	/// Leaves every field at zero, including e.
	/// </summary>
	public Line()
	{ }

	public Line(Point pt1, Point pt2)
	{
		p1 = pt1;
		p2 = pt2;

		e = 0.00001f;

		// With these values a*x1 + b*y1 = k holds for both points. For example, (0,0) and (2,4)
		// give a = -4, b = 2, k = 0, so m = 2 and c = 0.
		k = p2.x * p1.y - p1.x * p2.y;
		a = p1.y - p2.y;
		b = p2.x - p1.x;

		if (Mathf.Abs(b) > e)
		{
			m = -a / b; // угловой коэффициент
			c = k / b;  // константа
		}
		else
		{
			m = float.PositiveInfinity;
			c = float.PositiveInfinity;
		}

		// (dx, dy) equals p2 - p1, so lineVector points from p1 to p2 and lengthL is the segment
		// length.
		dx = b;

		dy = -a;
		lineVector = new Vector2(dx, dy);
		lengthL = lineVector.magnitude;
	}

	public Line(float x1, float y1, float x2, float y2)
		: this(new Point(x1, y1), new Point(x2, y2))
	{
	}

	public List<Point> FindIntersectionsOnExtendedLine(Line l)
	{
		var intersections = new List<Point>();
		float d = Det(l);

		if (Mathf.Abs(d) > e) // линии имеют уникальное пересечение
		{
			float y;
			float x;
			// Solving the other line at this line's x or y avoids dividing by a zero coefficient.
			// The determinant check rules out both lines sharing that special orientation.
			if (m == float.PositiveInfinity)
			{
				x = k / a;
				y = l.FindYGivenX(x);
			}
			else if (Mathf.Abs(m) < e)
			{
				y = c;
				x = l.FindXGivenY(y);
			}
			else
			{
				// Cramer's rule applied to a*x + b*y = k for both lines.
				y = (this.a * l.k - this.k * l.a) / d;
				x = (this.k - this.b * y) / this.a;
			}

			intersections.Add(new Point(x, y));
		}
		else
		{ // линии паралельны

			if (this.Distance(l) < e)
			{ // возможно пересечение отрезков

				float thisMin;
				float thisMax;
				float otherMin;
				float otherMax;
				if (m == float.PositiveInfinity)
				{
					if (this.p1.y <= this.p2.y)
					{
						thisMin = this.p1.y;
						thisMax = this.p2.y;
					}
					else
					{
						thisMin = this.p2.y;
						thisMax = this.p1.y;
					}
					if (l.p1.y <= l.p2.y)
					{
						otherMin = l.p1.y;
						otherMax = l.p2.y;
					}
					else
					{
						otherMin = l.p2.y;
						otherMax = l.p1.y;
					}
				}
				else
				{
					if (this.p1.x <= this.p2.x)
					{
						thisMin = this.p1.x;
						thisMax = this.p2.x;
					}
					else
					{
						thisMin = this.p2.x;
						thisMax = this.p1.x;
					}
					if (l.p1.x <= l.p2.x)
					{
						otherMin = l.p1.x;
						otherMax = l.p2.x;
					}
					else
					{
						otherMin = l.p2.x;
						otherMax = l.p1.x;
					}
				}

				// Ranges overlap when either one starts inside the other; [0,2] and [1,3] overlap
				// because 1 lies in [0,2].
				bool otherStartsInThis = (thisMax >= otherMin) && (thisMin <= otherMin);
				bool thisStartsInOther = (otherMax >= thisMin) && (otherMin <= thisMin);
				if (otherStartsInThis || thisStartsInOther)
				{
					// пересекаются
					intersections.Add(new Point(0, 0));
					intersections.Add(new Point(0, 0));
				}
			}
		}

		return intersections;
	}

	public bool isSegmentIntersecting(Line l)
	{
		List<Point> pts = FindIntersectionsOnExtendedLine(l);
		int ptsAmount = pts.Count;

		if (ptsAmount > 0)
		{
			// A single crossing counts only if it lies within both segments' bounds.
			if (ptsAmount == 1)
			{
				if ((this.IsOnSegment(pts[0])) && (l.IsOnSegment(pts[0])))
				{
					return true;
				}
				return false;
			}
			return true;
		}
		return false;
	}

	public bool isLineIntersecting(Line l)
	{
		List<Point> pts = FindIntersectionsOnExtendedLine(l);
		if (pts.Count > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Создание копии линии(параллельной данной) основанной в точке head и длины leng
	/// </summary>
	public Line CreateParallelLine(Point head, float leng)
	{
		Vector2 offset = leng * lineVector.normalized;

		Point endPoint = new Point(head.x + offset.x, head.y + offset.y);

		return new Line(head, endPoint);
	}

	public float Distance(Line l)
	{
		// Non-parallel lines fall through and return 0.
		if (Mathf.Abs(Det(l)) < e) //линии параллельны или совпадают
		{
			if (m == float.PositiveInfinity)
			{
				float x_l1;
				float x_l2;
				x_l1 = k / a;
				x_l2 = l.k / l.a;
				return Mathf.Abs(x_l2 - x_l1);
			}
			else if (Mathf.Abs(m) < e)
			{
				return Mathf.Abs(c - l.c);

			}
			else
			{
				// This equals |c - l.c| / sqrt(m² + 1); for y = x and y = x + 2 it gives 2 / 1.414
				// ≈ 1.414.
				float x_l = (c * m - l.c * m) / (Mathf.Pow(m, 2) + 1);

				float y_l = (l.c - c) / (Mathf.Pow(m, 2) + 1);

				return Mathf.Pow(Mathf.Pow(x_l, 2) + Mathf.Pow(y_l, 2), 0.5f);

			}
		}
		return 0;
	}

	/// <summary>
	/// Zero means the lines are parallel or coincident.
	/// </summary>
	public float Det(Line l) // определитель
	{
		return this.a * l.b - this.b * l.a;
	}

	public float FindYGivenX(float x)
	{
		return m == float.PositiveInfinity ? float.PositiveInfinity : m * x + c;
	}

	public float FindXGivenY(float y)
	{
		return m == float.PositiveInfinity ? k / a : (y - c) / m;
	}

	public bool IsOnExtendedLine(Point p)
	{
		float check = a * p.x + b * p.y - k;
		// The tolerance grows with the size of each term, so points with large coordinates are not
		// rejected for rounding error.
		if (Mathf.Abs(check) < e * (1 + Mathf.Abs(a * p.x) + Mathf.Abs(b * p.y) + Mathf.Abs(k)))
		{
			return true;
		}
		return false;
	}

	public bool IsOnSegment(Point p)
	{
		if (IsOnExtendedLine(p))
		{
			float segMin;
			float segMax;
			float pvalue;
			// Vertical segments are bounded by y and all others by x, including both endpoints.
			if (m == float.PositiveInfinity)
			{
				if (p1.y <= p2.y)
				{
					segMin = p1.y;
					segMax = p2.y;
				}
				else
				{
					segMin = p2.y;
					segMax = p1.y;
				}
				pvalue = p.y;
			}
			else
			{
				if (p1.x <= p2.x)
				{
					segMin = p1.x;
					segMax = p2.x;
				}
				else
				{
					segMin = p2.x;
					segMax = p1.x;
				}
				pvalue = p.x;
			}
			if (pvalue >= segMin && pvalue <= segMax)
			{
				return true;
			}
			return false;
		}
		return false;
	}
}
