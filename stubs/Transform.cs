// Plain stand-in for Unity's Transform: a parent, children, and local position, rotation and scale.
// World = parent's position + parent's rotation x (parent's scale x local).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component
	{
		Transform p;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get => p;
			set => SetParent(value);
		}

		/// <summary>Keeps the world position.</summary>
		public void SetParent(Transform parent)
		{
			// Only the world position is kept: the local rotation and scale stay as they were,
			// whereas Unity's SetParent keeps world rotation and scale as well.
			Vector3 world = position;
			Attach(parent);
			position = world;
		}

		internal void Attach(Transform parent)
		{
			p?.children.Remove(this);
			p = parent;
			p?.children.Add(this);
		}

		internal Vector3 lossyScale => p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);

		internal Vector3 TransformPoint(Vector3 local) => position + rotation * Vector3.Scale(lossyScale, local);

		public Vector3 position
		{
			get => p == null ? localPosition : p.TransformPoint(localPosition);
			set
			{
				if (p == null)
				{
					localPosition = value;
					return;
				}
				Vector3 v = Quaternion.Inverse(p.rotation) * (value - p.position), s = p.lossyScale;
				localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get => p == null ? localRotation : p.rotation * localRotation;
			set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;

		/// <summary>Turns about the local axes.</summary>
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

		public void Translate(Vector3 translation, Space relativeTo) =>
			position += relativeTo == Space.World ? translation : rotation * translation;

		public void LookAt(Transform target)
		{
			Quaternion look = rotation;
			look.SetLookRotation(target.position - position, Vector3.up);
			rotation = look;
		}
	}
}
