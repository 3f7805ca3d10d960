// Stands in for Unity's Rigidbody2D: velocity and spin as plain state; nothing simulates the body.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        // Unity's default ForceMode2D.Force on a body of unit mass: the push acts over one fixed step of the runner.
        public void AddForce(Vector2 force) => velocity += force * Engine.FixedDelta;
        public void AddTorque(float torque) => angularVelocity += torque * Engine.FixedDelta;
    }
}
