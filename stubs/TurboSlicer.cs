// Plain stand-in for the TurboSlicer mesh slicer (NobleMuffins.TurboSlicer): a slice makes two
// copies of the object as its parts, one each side of the plane, raises Sliced with them, and
// then deactivates the original.
using System;
using UnityEngine;

namespace NobleMuffins.TurboSlicer
{
    public interface ISliceable
    {
        void Slice(Vector3 positionInWorldSpace, Vector3 normalInWorldSpace);
    }

    public class SliceEventArgs : EventArgs
    {
        public GameObject[] Parts { get; }
        public SliceEventArgs(GameObject[] parts) { Parts = parts; }
    }

    public class Sliceable : MonoBehaviour, ISliceable
    {
        public event EventHandler<SliceEventArgs> Sliced;

        public void Slice(Vector3 positionInWorldSpace, Vector3 normalInWorldSpace)
        {
            var n = normalInWorldSpace.sqrMagnitude > 1e-12f ? normalInWorldSpace.normalized : Vector3.right;
            var extent = GetComponent<Collider>() is Collider c ? c.bounds.extents.magnitude * 0.5f : 0.05f;
            var parts = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                parts[i] = Instantiate(gameObject);
                parts[i].transform.position = transform.position + n * (i == 0 ? extent : -extent);
                parts[i].transform.rotation = transform.rotation;
                parts[i].transform.localScale = transform.lossyScale;
            }
            Sliced?.Invoke(this, new SliceEventArgs(parts));
            gameObject.SetActive(false);
        }
    }
}

