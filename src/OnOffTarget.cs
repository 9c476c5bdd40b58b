using System.Collections.Generic;
using UnityEngine;

namespace StarTaker
{
    /// <summary>
    /// A level object that follows its trigger: its collider and renderer are there while it is on,
    /// or while it is off when its inverted property is true (a door that opens).
    /// </summary>
    public class OnOffTarget : MonoBehaviour
    {
        public static OnOffTarget AddComponent(GameObject gameObject, Trigger trigger, Dictionary<string, string> properties)
        {
            OnOffTarget target = gameObject.AddComponent<OnOffTarget>();
            string inverted;
            target.m_inverted = properties.TryGetValue(c_invertedProperty, out inverted) && inverted == "true";
            trigger.TurnedOn += (sender, args) => target.Switch(true);
            trigger.TurnedOff += (sender, args) => target.Switch(false);
            target.Switch(trigger.IsOn);
            return target;
        }

        public void LoadFromState(State.Target state)
        {
            Switch(state.State == Trigger.c_onState);
        }

        public State.Target SaveToState()
        {
            return new State.Target { Name = gameObject.name, State = m_isOn ? Trigger.c_onState : Trigger.c_offState };
        }

        private void Switch(bool on)
        {
            m_isOn = on;
            bool present = on != m_inverted;
            GetComponent<Collider2D>().enabled = present;
            GetComponent<SpriteRenderer>().enabled = present;
        }

        private const string c_invertedProperty = "inverted";

        private bool m_isOn;
        private bool m_inverted;
    }
}
