/*
 * Places a marker where the camera's screen centre points and exposes that spot as AimPoint.
 * Update tries a masked raycast, then the plane y = 0 within maxDistance of the camera, then the
 * point maxDistance along the ray, and SetPoint stores the first of these that applies.
 */
using UnityEngine;

public class AimIndicator : MonoBehaviour
{
    public Camera cam;
    public LayerMask groundMask;
    public float maxDistance = 100f;
    public float yOffset = 0.05f;

    public Vector3 AimPoint { get; private set; }

    Plane groundPlane = new Plane(Vector3.up, Vector3.zero);

    void Update()
    {
        Ray ray = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
        RaycastHit hit;

        // 1. Primary ground detection
        if (Physics.Raycast(ray, out hit, maxDistance, groundMask))
        {
            SetPoint(hit.point);
            return;
        }

        // 2. Distance-limited ground plane fallback
        float dist;
        if (groundPlane.Raycast(ray, out dist))
        {
            Vector3 planeHit = ray.GetPoint(dist);

            // Measured from the camera, so a far-off plane hit falls through to the clamp below.
            if (Vector3.Distance(cam.transform.position, planeHit) <= maxDistance)
            {
                SetPoint(planeHit);
                return;
            }
        }

        // 3. Absolute clamp fallback
        SetPoint(ray.origin + ray.direction * maxDistance);
    }

    void SetPoint(Vector3 point)
    {
        AimPoint = point;
        transform.position = point + Vector3.up * yOffset;
        transform.rotation = Quaternion.Euler(90f, 0f, 0f);
    }
}
