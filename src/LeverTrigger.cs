using UnityEngine;

namespace StarTaker
{
    /// <summary>
    /// A lever that the player switches with the activate-trigger key while touching it.
    /// </summary>
    public class LeverTrigger : Trigger
    {
        private void Update()
        {
            if (Input.GetKeyUp(Game.Instance.Input.ActivateTriggerKey) &&
                GetComponent<Collider2D>().IsTouching(Game.Instance.Scene.GetPlayerGameObject().GetComponent<Collider2D>()))
            {
                Switch(!IsOn);
            }
        }
    }
}
