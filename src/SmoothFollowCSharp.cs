using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]
public class SmoothFollowCSharp : MonoBehaviour
{
	
    public Transform target;
    public bool ReachedDistance;
    // The distance to the target at which the camera stops following
    public float distance = 10.0f;
    private float FollowSpeed = 0.4f;

    void LateUpdate()
    {
        // This is reset each frame, so it stays false when there is no target.
        ReachedDistance = false;
        // Early out if we don't have a target
        if (!target)
            return;
        float dstDistance = Vector3.Distance(transform.position, target.position);
        if (dstDistance > distance)
        {
            // The factor is FollowSpeed times deltaTime. For example, 0.4 * 0.02 = 0.008 at 50
            // fps, so the step depends on frame rate.
            transform.position = Vector3.Slerp(transform.position, target.position, FollowSpeed * Time.deltaTime);
            transform.LookAt(target);

        }
        else
            ReachedDistance = true;
    }
}
