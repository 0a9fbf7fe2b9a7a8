/*
 * Defines the switchable targets used by all triggers and the base component that records and
 * restores their states. A TriggerTarget applies each State write either by enabling or disabling
 * its Behaviour or by sending it an OnTrigger message. Awake captures the serialized state as the
 * original. Start writes that state back, so each Behaviour matches it from the start.
 */
namespace Core.Triggers
{
    using UnityEngine;

    using System;

    public enum TriggerAction
    {
        EnableDisable,
        OnTrigger
    }

    [Serializable]
    public class TriggerTarget
    {
        [SerializeField]
        bool state;
        public bool State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;

                // The value is stored even without a Behaviour, so later reads still return it.
                if (Behaviour==null) return;

                switch (Action)
                {
                    case TriggerAction.EnableDisable:
                        Behaviour.enabled = state;
                        break;
                    
                    case TriggerAction.OnTrigger:
                        Behaviour.SendMessage("OnTrigger", state);
                        break;
                }
            }
        }

        public GameObject GameObject;

        public Behaviour Behaviour;

        public TriggerAction Action;

        public bool StateOriginal;
    }

    public abstract class TriggerBase:MonoBehaviour
    {
        public TriggerTarget[] Targets;

        public virtual void Awake()
        {
            foreach (TriggerTarget target in Targets)
                target.StateOriginal = target.State;
        }

        public virtual void Start()
        {
            foreach (TriggerTarget target in Targets)
                target.State = target.StateOriginal;
        }

        public virtual void Update()
        {

        }
    }
}
