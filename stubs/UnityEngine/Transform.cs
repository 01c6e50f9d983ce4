// Stand-in for the Unity engine (UnityEngine.Transform): parent, children in sibling order, Find by
// path (inactive children too), and position / rotation / scale with the parent's position, rotation
// and scale applied, so that a rotated parent carries its children round.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each object keeps only its local position, rotation and scale, and world values are computed
    /// by walking up parentValue. TransformPoint scales, rotates and offsets a point at each level
    /// before handing it to the parent, and InverseTransformPoint undoes those steps from the root
    /// down. SetParent moves the object between its parent's children list and the root list from
    /// Engine.RootsOf. If worldPositionStays, it rewrites the local values from the world ones read
    /// beforehand, and in either case it calls Engine.Refresh.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 _localPosition = Vector3.zero, _localScale = Vector3.one;
        Quaternion _localRotation = Quaternion.identity;

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }

        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }

        public Vector3 position
        {
            get { return parentValue == null ? _localPosition : parentValue.TransformPoint(_localPosition); }
            set { _localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? _localRotation : parentValue.rotation * _localRotation; }
            set { _localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            get { return parentValue == null ? _localScale : Vector3.Scale(parentValue.lossyScale, _localScale); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return parentValue == null ? local : parentValue.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentValue == null ? p : parentValue.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(_localRotation) * (inParent - _localPosition);
            return new Vector3(Divide(v.x, _localScale.x), Divide(v.y, _localScale.y), Divide(v.z, _localScale.z));
        }

        static float Divide(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }

        public Transform parent { get { return parentValue; } set { SetParent(value); } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return parentValue == null ? Engine.RootsOf(gameObjectValue).IndexOf(gameObjectValue) : parentValue.children.IndexOf(this);
        }

        public void SetAsFirstSibling()
        {
            if (parentValue == null)
            {
                List<GameObject> roots = Engine.RootsOf(gameObjectValue);
                roots.Remove(gameObjectValue);
                roots.Insert(0, gameObjectValue);
                return;
            }
            parentValue.children.Remove(this);
            parentValue.children.Insert(0, this);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            List<GameObject> scene = Engine.RootsOf(gameObjectValue);
            if (parentValue == null)
                scene.Remove(gameObjectValue);
            else
                parentValue.children.Remove(this);
            parentValue = p;
            if (p == null)
                scene.Add(gameObjectValue);
            else
                p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
            }
            Engine.Refresh(gameObjectValue);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
