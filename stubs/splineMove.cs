// A small working replacement for the waypoint-path package's splineMove, not the package: it holds a speed and, while
// not paused, moves its object along its right axis at that speed a second. It has no waypoints.
using UnityEngine;

namespace SWS
{
	public class splineMove : MonoBehaviour
	{
		public float speed;
		bool paused;

		public void ChangeSpeed(float value)
		{
			speed = value;
		}

		public void Pause()
		{
			paused = true;
		}

		public void Resume()
		{
			paused = false;
		}

		void Update()
		{
			if (!paused) transform.position = transform.position + transform.right * speed * Time.deltaTime;
		}
	}
}
