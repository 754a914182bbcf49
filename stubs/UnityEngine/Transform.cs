// Stand-in for the Unity engine (UnityEngine): the hierarchy and the local and world position, rotation and scale of
// a GameObject. Rendering and sound are not rebuilt.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		Vector3 mLocalPosition;
		Quaternion mLocalRotation = Quaternion.identity;
		Vector3 mLocalScale = Vector3.one;

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
		public Vector3 localEulerAngles { get { return mLocalRotation.eulerAngles; } set { mLocalRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return mParent is null ? mLocalPosition : mParent.localToWorldMatrix.MultiplyPoint3x4(mLocalPosition); }
			set { mLocalPosition = mParent is null ? value : mParent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return mParent is null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		/// <summary>The world scale (exact while no parent is rotated).</summary>
		public Vector3 lossyScale { get { return mParent is null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(mLocalPosition, mLocalRotation, mLocalScale);
				return mParent is null ? m : mParent.localToWorldMatrix * m;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.InverseTRS(mLocalPosition, mLocalRotation, mLocalScale);
				return mParent is null ? m : m * mParent.worldToLocalMatrix;
			}
		}

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (ReferenceEquals(value, mParent))
					return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool was = mGameObject.activeInHierarchy;
				SetParent(value);
				position = p;
				rotation = r;
				Vector3 ps = mParent is null ? Vector3.one : mParent.lossyScale;
				mLocalScale = new Vector3(ps.x != 0f ? s.x / ps.x : s.x, ps.y != 0f ? s.y / ps.y : s.y, ps.z != 0f ? s.z / ps.z : s.z);
				if (was != mGameObject.activeInHierarchy)
					Engine.ActivationChanged(mGameObject, !was);
			}
		}

		/// <summary>Re-links the hierarchy only (local values kept).</summary>
		internal void SetParent(Transform p)
		{
			if (!(mParent is null))
				mParent.mChildren.Remove(this);
			mParent = p;
			if (!(p is null))
				p.mChildren.Add(this);
		}

		public int childCount { get { return mChildren.Count; } }

		/// <summary>Unparents every child; each keeps its world position.</summary>
		public void DetachChildren()
		{
			foreach (Transform c in mChildren.ToArray())
				c.parent = null;
		}

		/// <summary>The direct child with the name, or a path of names joined by '/'; null when missing.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.mChildren)
					if (c.mGameObject.name == part)
					{
						found = c;
						break;
					}
				if (found is null)
					return null;
				t = found;
			}
			return t;
		}

		/// <summary>The direct children (a snapshot, so the loop may change them).</summary>
		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }
	}
}
