// Stands in for Unity's engine: Transform (hierarchy; world position = parent position + localPosition, no scale math).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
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
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (value == mParent) return;
				Vector3 pos = position;
				Quaternion rot = rotation;
				mParent?.mChildren.Remove(this);
				mParent = value;
				value?.mChildren.Add(this);
				position = pos;
				rotation = rot;
				PlayerLoop.Sync(gameObject);
			}
		}
		public Transform root { get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; } }
		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int index) { return mChildren[index]; }
	}
}
