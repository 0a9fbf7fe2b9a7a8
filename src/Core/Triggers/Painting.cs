/*
 * Renders the Figure targets from a child camera into a texture and casts that texture through a
 * child projector, while the base Trigger logic still switches every target. Awake claims a layer
 * from the shared counter, builds the render texture and projector material, and assigns that
 * layer to each Figure. Update keeps the camera aimed at and framing the union of the figure
 * bounds, and gives the projector the same view. For toggle paintings, the player only fires the
 * trigger while the main camera's rotation is within 25 degrees of the painting camera's.
 */
namespace Core.Triggers
{
    using UnityEngine;

    using System.Collections.Generic;

    [AddComponentMenu("Core/Triggers/Painting")]
    public class Painting:Trigger
    {
        /// <summary>
        /// Width and height in pixels of the render texture.
        /// </summary>
        const int size = 512;

        /// <summary>
        /// Shared counter that hands each painting its own layer, starting at layer 8; each Awake
        /// takes the current value and advances it, and OnDestroy gives it back.
        /// </summary>
        public static int Index = 8;

        /// <summary>
        /// Layer claimed in Awake, used as both the camera culling mask and the projector ignore
        /// mask.
        /// </summary>
        int index;

        Camera cam;

        Projector prj;

        List<Renderer> figures = new List<Renderer>();

        public override void Awake()
        {
            // With Index at 10 this painting takes layer 10 and leaves Index at 11.
            index = Index++;

            base.Awake();

            cam            = GetComponentInChildren<Camera>();
            cam.targetTexture = new RenderTexture(size, size, 0, RenderTextureFormat.ARGB32) {
                wrapMode   = TextureWrapMode.Repeat,
                filterMode = FilterMode.Trilinear,
                hideFlags  = HideFlags.DontSave
            };

            prj            = GetComponentInChildren<Projector>();
            prj.material   = new Material(Shader.Find("Hidden/Painting")) {
                mainTexture= cam.targetTexture,
                hideFlags  = HideFlags.DontSave
            };
            prj.material.SetTexture("_Dist", Resources.Load<Texture2D>("Textures/Painting"));
            prj.material.SetVector("_Plane", new Vector2(prj.nearClipPlane, prj.farClipPlane));

            // The camera sees only this layer while the projector skips it; layer 9 gives the mask
            // 1<<9 = 512.
            cam.cullingMask = prj.ignoreLayers = 1 << index;
            // Camera and projector share the main camera's aspect so the rendered image fills the
            // projected frustum.
            cam.aspect      = prj.aspectRatio  = Camera.main.aspect;

            foreach (TriggerTarget target in Targets)
            {
                Figure figure = target.Behaviour as Figure;

                // Targets that are not Figure still get switched by the trigger but are not
                // framed.
                if (figure == null) continue;

                figure.Index = index;

                foreach (Material mat in figure.renderer.materials)
                    mat.EnableKeyword("FIGURE_ON");

                figures.Add(figure.renderer);
            }
        }

        public override void Update()
        {
            // With no figures there is nothing to frame, so the camera stays as it is.
            if (figures.Count==0) return;

            // The union starts from the first figure rather than a default Bounds, which would
            // pull in the origin.
            Bounds bounds = figures[0].bounds;
            figures.ForEach(x => bounds.Encapsulate(x.bounds));

            cam.transform.LookAt(bounds.center);

            prj.material.SetVector("_Position", cam.transform.position);

            float max = Mathf.Max(new float[3] {
                bounds.extents.x,
                bounds.extents.y,
                bounds.extents.z
            });

            float dist = (bounds.center-cam.transform.position).magnitude;

            // The half-angle to the largest extent is multiplied by four; max 1 and dist 4 give
            // atan2(1,4) ≈ 14.04°, so about 56.2°.
            float fov = Mathf.Atan2(max, dist)*Mathf.Rad2Deg*4f;

            cam.fieldOfView = prj.fieldOfView = fov;
        }

        public override void OnTriggerEnter(Collider other)
        {
            // A toggle painting ignores the player's entry while the view is more than 25 degrees
            // off the painting camera.
            if (
                (Toggle)    &&
                (other.gameObject.tag=="Player") &&
                (Quaternion.Angle(Camera.main.transform.rotation, cam.transform.rotation)>25f)
            ) return;

            base.OnTriggerEnter(other);
        }

        void OnTriggerStay(Collider other)
        {
            // Entry is retried every physics step, so a player who lines up the view after
            // entering still fires it; Trigger ignores repeats of a collider it already counts.
            if (
                (Toggle)    &&
                (other.gameObject.tag=="Player") &&
                (Quaternion.Angle(Camera.main.transform.rotation, cam.transform.rotation)<25f)
            ) OnTriggerEnter(other);
        }

        void OnDestroy()
        {
            // Steps the shared counter back and frees the texture and material made in Awake.
            Index--;

            Destroy(cam.targetTexture);
            Destroy(prj.material);
        }
    }
}
