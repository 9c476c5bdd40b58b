using StarTaker.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace StarTaker
{
    /// <summary>
    /// A level object that moves to and fro between where it starts and the end (end_x, end_y) that
    /// its properties give, at its speed property or the game's default platform speed.
    /// </summary>
    public class MovingObject : MonoBehaviour
    {
        public void Init(Dictionary<string, string> properties)
        {
            m_start = transform.position;
            m_end = new Vector2(properties.GetFloat(c_endXProperty) ?? m_start.x, properties.GetFloat(c_endYProperty) ?? m_start.y);
            m_speed = properties.GetFloat(c_speedProperty) ?? Game.Instance.DefaultPlatformMoveSpeed;
            m_destination = m_end;
        }

        private void Update()
        {
            transform.position = Vector2.MoveTowards(transform.position, m_destination, m_speed * Time.deltaTime);
            if ((Vector2)transform.position == m_destination)
            {
                m_destination = (m_destination == m_end) ? m_start : m_end;
            }
        }

        private const string c_endXProperty = "end_x";
        private const string c_endYProperty = "end_y";
        private const string c_speedProperty = "speed";

        private Vector2 m_start;
        private Vector2 m_end;
        private Vector2 m_destination;
        private float m_speed;
    }
}
