using StarTaker.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StarTaker
{
    /// <summary>
    /// A level object that turns on and off; targets follow it and the game saves on each change.
    /// </summary>
    public abstract class Trigger : MonoBehaviour
    {
        public event EventHandler TurnedOn;
        public event EventHandler TurnedOff;

        public bool IsOn { get; private set; }

        /// <summary>
        /// The state property ("On" or "Off", Off where absent) gives the state before any save is
        /// loaded.
        /// </summary>
        public void Init(Dictionary<string, string> properties)
        {
            string state;
            IsOn = properties.TryGetValue(c_stateProperty, out state) && state == c_onState;
        }

        /// <summary>
        /// Takes the saved state without raising events.
        /// </summary>
        public void LoadFromState(State.Trigger state)
        {
            IsOn = state.State == c_onState;
        }

        public State.Trigger SaveToState()
        {
            return new State.Trigger { Name = gameObject.name, State = IsOn ? c_onState : c_offState };
        }

        protected void Switch(bool on)
        {
            IsOn = on;
            if (on)
            {
                TurnedOn.Raise(this);
            }
            else
            {
                TurnedOff.Raise(this);
            }
        }

        internal const string c_onState = "On";
        internal const string c_offState = "Off";
        private const string c_stateProperty = "state";
    }
}
