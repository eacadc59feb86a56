// Stand-in for the Unity engine's Transform and RectTransform in the headless build: a plain hierarchy with
// positions, rotations (Euler angles) and scales; world values compose through the parents.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// World position and rotation are composed from the parents' local values on each read and
    /// split back into local values on each write. MakeRect swaps a Transform for a RectTransform
    /// in place.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        internal virtual void MakeRect()
        {
            RectTransform r = new RectTransform { gameObject = gameObject, localPosition = localPosition, localScale = localScale, localRotation = localRotation };
            gameObject.components[gameObject.components.IndexOf(this)] = r;
            typeof(GameObject).GetProperty("transform").SetValue(gameObject, r);
            r.parentT = parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = r;
            foreach (Transform c in children) { c.parentT = r; r.children.Add(c); }
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.isAsset) Engine.roots.Add(gameObject);
            if (worldPositionStays) position = world;
            Engine.ActiveChanged(gameObject, wasActive);
        }
        internal void SetParentRaw(Transform p) { parentT = p; p.children.Add(this); }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public int GetChildCount() { return childCount; }
        public Transform GetChild(int i) { return children[i]; }
        public void SetSiblingIndex(int i)
        {
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(Mathf.Clamp(i, 0, parentT.children.Count), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        /// <summary>Finds a child by name or by a path with '/'; on a placeholder a missing child is made.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
                if (next == null)
                {
                    // Unity's Find returns null for a missing child. On a placeholder object this
                    // stub makes the child instead, so any path resolves.
                    if (!t.gameObject.isPlaceholder) return null;
                    next = Placeholders.MakeChild(t.gameObject, part).transform;
                }
                t = next;
            }
            return t;
        }

        public Vector3 lossyScale
        {
            get { Vector3 s = localScale; for (Transform t = parentT; t != null; t = t.parentT) s = Vector3.Scale(s, t.localScale); return s; }
        }
        Vector3 ParentApply(Vector3 local)
        {
            if (parentT == null) return local;
            Vector3 s = Vector3.Scale(local, parentT.lossyScale);
            // Only the parent's z rotation is applied, so positions compose as in 2D, where Unity
            // applies the parent's full 3D rotation.
            return parentT.position + Rotate(s, parentT.rotation.eulerAngles.z);
        }
        static Vector3 Rotate(Vector3 v, float deg)
        {
            if (deg == 0) return v;
            float r = deg * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
        public Vector3 position
        {
            get { return ParentApply(localPosition); }
            set
            {
                if (parentT == null) { localPosition = value; return; }
                Vector3 d = Rotate(value - parentT.position, -parentT.rotation.eulerAngles.z);
                Vector3 s = parentT.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Euler(value.eulerAngles - parentT.rotation.eulerAngles); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public void Rotate(Vector3 euler) { localEulerAngles = localEulerAngles + euler; }
        /// <summary>Turns about the point, in the plane (the axis' z gives the sense).</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float a = axis.z < 0 ? -angle : angle;
            position = point + Rotate(position - point, a);
            rotation = Quaternion.Euler(rotation.eulerAngles + new Vector3(0, 0, a));
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMin { get; set; }
        /// <summary>
        /// Anchors and the parent's size are ignored, so the rect is always sizeDelta around the
        /// pivot (pivot 0.5 and size 100x100 give -50, -50, 100, 100). Unity gives this only when
        /// anchorMin equals anchorMax.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
        internal override void MakeRect() { }
    }
}
