// Stands in for Unity's engine: Transform (hierarchy; world position = parent position + localPosition, no scale math).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		[SerializeField] Vector3 mLocalPosition;
		[SerializeField] Quaternion mLocalRotation = Quaternion.identity;
		[SerializeField] Vector3 mLocalScale = Vector3.one;

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.position + mLocalPosition; }
			set { mLocalPosition = mParent == null ? value : value - mParent.position; }
		}
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Quaternion rotation
		{
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}
		public Vector3 localEulerAngles { get { return mLocalRotation.eulerAngles; } set { mLocalRotation = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
		public Vector3 lossyScale { get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); } }

		public Transform parent { get { return mParent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; } }
		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int index) { return mChildren[index]; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == mParent) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			mParent?.mChildren.Remove(this);
			mParent = p;
			p?.mChildren.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			PlayerLoop.Sync(gameObject);
		}
		public void DetachChildren() { foreach (Transform c in mChildren.ToArray()) c.parent = null; }
		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.mParent) if (t == p) return true;
			return false;
		}
		public int GetSiblingIndex() { return mParent == null ? 0 : mParent.mChildren.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			if (mParent == null) return;
			mParent.mChildren.Remove(this);
			mParent.mChildren.Insert(Mathf.Clamp(index, 0, mParent.mChildren.Count), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform hit = null;
				foreach (Transform c in t.mChildren) if (c.name == part) { hit = c; break; }
				if (hit == null) return null;
				t = hit;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }

		public Vector3 TransformPoint(Vector3 p) { return position + p; }
		public Vector3 InverseTransformPoint(Vector3 p) { return p - position; }
		public void Translate(Vector3 v) { mLocalPosition += v; }

		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }
	}
}
