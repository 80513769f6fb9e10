// Stand-in for the game engine's Transform and RectTransform: the hierarchy of objects with
// local and world position, rotation and scale. UI layout is not computed: positions are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTr;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTr; } set { SetParent(value, true); } }

		public Transform root { get { return parentTr == null ? this : parentTr.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTr != null) parentTr.children.Remove(this);
			else Engine.RootChanged(gameObject, false);
			parentTr = p;
			if (p != null) p.children.Add(this);
			else Engine.RootChanged(gameObject, true);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (wasActive != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !wasActive);
		}

		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		internal void TakePlaceOf(Transform old)
		{
			parentTr = old.parentTr;
			if (parentTr != null) parentTr.children[parentTr.children.IndexOf(old)] = this;
			children = old.children;
			foreach (Transform c in children) c.parentTr = this;
			localPosition = old.localPosition;
			localRotation = old.localRotation;
			localScale = old.localScale;
			old.destroyed = true;
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public int GetSiblingIndex() { return parentTr == null ? 0 : parentTr.children.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			if (parentTr == null) return;
			parentTr.children.Remove(this);
			parentTr.children.Insert(Math.Max(0, Math.Min(index, parentTr.children.Count)), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public Vector3 lossyScale
		{
			get { return parentTr == null ? localScale : Vector3.Scale(parentTr.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTr == null ? localPosition : parentTr.TransformPoint(localPosition); }
			set { localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTr == null ? localRotation : parentTr.rotation * localRotation; }
			set { localRotation = parentTr == null ? value : parentTr.rotation.Inverse() * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = rotation.Inverse() * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		/// <summary>
		/// The move is added to localPosition, so it is in the parent's axes and ignores this
		/// object's own rotation and scale. Unity's Translate(Vector3) defaults to Space.Self and
		/// moves along the object's own axes.
		/// </summary>
		public void Translate(Vector3 translation) { localPosition += translation; }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		/// <summary>
		/// The rect is built from sizeDelta and pivot alone and ignores the anchors. Unity adds the
		/// parent's size whenever anchorMin and anchorMax differ. For example, a sizeDelta of 100
		/// by 100 with a pivot of 0.5 gives a rect from -50,-50 of size 100 by 100.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
	}
}
