// Stand-in for the Simple Waypoint System asset (SWS): splineMove moves its object along a
// PathManager's waypoints in straight lines and tells its object each waypoint it reaches.
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;
    }

    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public float speed = 5;

        int next = -1;
        bool paused;
        float resumeTime;

        void Update()
        {
            if (pathContainer == null || next >= pathContainer.waypoints.Length) return;
            if (paused && Time.time < resumeTime) return;
            paused = false;
            if (next < 0)
            {
                // Sets off from the first waypoint.
                transform.position = pathContainer.waypoints[0].position;
                next = 0;
            }
            Vector3 target = pathContainer.waypoints[next].position;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if (transform.position == target)
            {
                next++;
                SendMessage("ReachedAtPoint", next - 1, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>Holds the object for that many seconds, or until Resume.</summary>
        public void Pause(float seconds)
        {
            paused = true;
            resumeTime = Time.time + seconds;
        }

        public void Resume()
        {
            paused = false;
        }
    }
}
