/*
 * Switches its targets when the first collider enters. Unless Toggle is set, it restores them when
 * the last collider leaves. Each switch plays the optional clip at Position, the centre of the
 * targets' combined renderer bounds, which Awake computes.
 */
namespace Core.Triggers
{
    using System.Collections.Generic;

    using UnityEngine;

    [AddComponentMenu("Core/Triggers/Trigger")]
    public class Trigger:TriggerBase
    {
        public bool Toggle;

        public AudioClip Audio;

        public Vector3 Position { get; private set; }

        List<Collider> others = new List<Collider>();

        public override void Awake()
        {
            base.Awake();

            // first stays true until a renderer is found; if there is none, Position stays at the
            // origin.
            Bounds bounds = new Bounds();
            bool   first  = true;

            for (int i=0; i<Targets.Length; i++)
            {
                GameObject go = Targets[i].GameObject;

                if (go==null) continue;

                Renderer rend = go.renderer;

                if (rend==null) continue;

                if (first) bounds = rend.bounds;
                else bounds.Encapsulate(rend.bounds);

                first = false;
            }

            Position = bounds.center;
        }

        public virtual void OnTriggerEnter(Collider other)
        {
            if (others.Contains(other)) return;

            others.Add(other);

            // Only the first overlapping collider switches targets; later ones are only counted.
            if (others.Count!=1) return;

            foreach (TriggerTarget target in Targets)
                target.State = Toggle? !target.State: !target.StateOriginal;

            if (Audio)
                AudioSource.PlayClipAtPoint(Audio, Position);
        }

        public virtual void OnTriggerExit(Collider other)
        {
            if (others.Contains(other))
                others.Remove(other);

            if (others.Count>0) return;

            // Toggle triggers keep their state when everyone leaves.
            if (Toggle) return;

            foreach (TriggerTarget target in Targets)
                target.State = target.StateOriginal;

            if (Audio)
                AudioSource.PlayClipAtPoint(Audio, Position);
        }
    }
}
