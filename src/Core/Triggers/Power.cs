/*
 * Latches a Power-tagged body onto this object with a breakable fixed joint and flips the targets
 * away from their original state while it stays attached. Breaking the joint restores the targets.
 * Leaving the trigger starts a one-second cooldown before another latch.
 */
namespace Core.Triggers
{
    using UnityEngine;

    [AddComponentMenu("Core/Triggers/Power")]
    public class Power:TriggerBase
    {
        float timer;

        FixedJoint joint;

        void OnTriggerStay(Component other)
        {
            if (other.tag!="Power" || timer>0f) return;

            if (joint==null)
            {
                joint = gameObject.AddComponent<FixedJoint>();
                joint.breakForce = 6f;
            }

            if (joint.connectedBody!=null) return;

            // Snaps the body 0.5625 units along this object's up axis before connecting it.
            other.transform.position = transform.position+transform.up*0.45f*1.25f;
            other.transform.rotation = transform.rotation;

            joint.connectedBody = other.rigidbody;

            foreach (TriggerTarget target in Targets)
                target.State = !target.StateOriginal;
        }

        void OnTriggerExit(Component other)
        {
            if (other.tag!="Power") return;
            timer = 1f;
        }

        void OnJointBreak(float force)
        {
            foreach (TriggerTarget target in Targets)
                target.State = target.StateOriginal;
        }

        public override void Update()
        {
            if (timer>0f) timer -= Time.deltaTime;
        }
    }
}
