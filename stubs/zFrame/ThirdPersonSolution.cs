// Stands in for zFrame's joystick example (zFrame.Example.ThirdPersonSolution), the customized
// copy the game uses: each frame it walks the hero along the joystick direction on the XZ plane
// (stick up = +Z) at `speed` times the stick length, through its NavMeshAgent when it has an
// enabled one, else by moving the transform, and turns the hero to face that way.
using UnityEngine;
using UnityEngine.AI;
using zFrame.UI;

namespace zFrame.Example
{
    public class ThirdPersonSolution : MonoBehaviour
    {
        public float speed = 5f;
        // The hero's controller (the game's PlayerController).
        public MonoBehaviour controller;
        public NavMeshAgent playAgent;
        public Joystick joystick;

        private bool moving;

        private void Update()
        {
            Vector2 v = joystick != null ? joystick.Value : new Vector2(0f, 0f);
            float len = (float)System.Math.Sqrt(v.x * v.x + v.y * v.y);
            bool useAgent = playAgent != null && playAgent.enabled;
            if (len < 0.01f)
            {
                if (moving && useAgent) playAgent.destination = transform.position;
                moving = false;
                return;
            }
            if (len > 1f) len = 1f;
            Vector3 dir = new Vector3(v.x, 0f, v.y).normalized;
            moving = true;
            transform.rotation = Quaternion.LookRotation(dir);
            if (useAgent)
            {
                // Aim a little ahead each frame; the agent covers speed * len per second.
                playAgent.speed = speed * len;
                playAgent.destination = transform.position + dir * (speed * len * 0.5f);
            }
            else
            {
                transform.position = transform.position + dir * (speed * len * Time.deltaTime);
            }
        }
    }
}
