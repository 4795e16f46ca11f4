// Stand-in for Unity's physics and camera: Collider (a sphere of `radius`, scaled by the largest
// lossyScale axis), Physics.Raycast over the enabled colliders of active objects, and Camera.
namespace UnityEngine
{
    public class Collider : Behaviour
    {
        /// <summary>Stand-in: the collider is a sphere of this radius at the transform's position.</summary>
        public float radius = 0.5f;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider the ray enters within maxDistance, on an active object whose layer is in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider col in go.GetComponents<Collider>())
                {
                    if (!col.enabled) continue;
                    Vector3 s = col.transform.lossyScale;
                    float r = col.radius * System.Math.Max(Mathf.Abs(s.x), System.Math.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                    Vector3 toCenter = col.transform.position - ray.origin;
                    float b = Vector3.Dot(toCenter, ray.direction);
                    float disc = b * b - toCenter.sqrMagnitude + r * r;
                    if (disc < 0) continue;
                    float t = b - (float)System.Math.Sqrt(disc);
                    if (t < 0 || t > maxDistance || (found && t >= hitInfo.distance)) continue;
                    hitInfo = new RaycastHit { collider = col, point = ray.origin + ray.direction * t, distance = t };
                    found = true;
                }
            }
            return found;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>A ray from the camera through viewport point p; (0.5, 0.5) runs along forward.</summary>
        public Ray ViewportPointToRay(Vector3 p)
        {
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            Vector3 local = new Vector3((p.x * 2f - 1f) * h * aspect, (p.y * 2f - 1f) * h, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
