/*
 * Builds a wire along Points at startup. For each consecutive pair it creates a child segment
 * stretched between the two points and a corner piece at the far end, all sharing Material. With
 * fewer than two points nothing is built.
 */
namespace Core
{
    using UnityEngine;

    [AddComponentMenu("Core/Wire")]
    public class Wire:MonoBehaviour
    {
        public Mesh     Base;

        public Mesh     Corner;

        public Material Material;

        public Vector3[] Points;

        void Awake()
        {
            for (int i=1; i<Points.Length; i++)
            {
                Vector3 from = Points[i-1];
                Vector3 to   = Points[i];

                GameObject line = new GameObject("Base", typeof(MeshRenderer));
                line.AddComponent<MeshFilter>().mesh = Base;
                line.renderer.material = Material;
                line.renderer.useLightProbes = true;
                line.transform.parent   = transform;
                line.transform.position = from;
                // Local z is scaled to the gap length, then LookAt turns that axis toward the next
                // point; points 3 units apart give a z scale of 3.
                line.transform.localScale = new Vector3(1f, 1f, Vector3.Distance(from, to));
                line.transform.LookAt(to);

                GameObject corner = new GameObject("Corner", typeof(MeshRenderer));
                corner.AddComponent<MeshFilter>().mesh = Corner;
                corner.renderer.material = Material;
                corner.renderer.useLightProbes = true;
                // Parented to the segment, so the corner inherits its scale and rotation.
                corner.transform.parent   = line.transform;
                corner.transform.position = to;
            }
        }
    }
}
