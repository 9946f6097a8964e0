// Stand-in for UnityEngine.Rigidbody, ForceMode and RigidbodyConstraints (engine physics): a body that Physics'
// fixed step moves. Added forces are applied at the next step (Force/Acceleration over the step, Impulse/
// VelocityChange at once); gravity applies when useGravity; drag scales velocity by (1 - drag * dt); frozen axes
// keep their velocity and position. A ball on the cloth (a sphere that gravity holds at a frozen height) rolls:
// its velocity counts as rolling and angularVelocity is the spin on top of that; each step the friction of its
// material (dynamicFriction * g) turns the slip of its lowest point under that spin into roll, so top spin
// pushes it on and back spin draws it back, while a ball without spin keeps its path.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public partial class Rigidbody : Component
    {
        private const float AngularDrag = 0.05f;   // Unity's default
        private Vector3 _acceleration, _velocityChange, _angularAcceleration, _angularVelocityChange;

        public Rigidbody() { Physics.EnsureHooked(); }

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public void AddForce(Vector3 force, ForceMode mode) => Add(force, mode, ref _acceleration, ref _velocityChange);

        public void AddTorque(Vector3 torque, ForceMode mode) => Add(torque, mode, ref _angularAcceleration, ref _angularVelocityChange);

        private void Add(Vector3 v, ForceMode mode, ref Vector3 overStep, ref Vector3 atOnce)
        {
            if (mode == ForceMode.Force) overStep += v / mass;
            else if (mode == ForceMode.Acceleration) overStep += v;
            else if (mode == ForceMode.Impulse) atOnce += v / mass;
            else atOnce += v;
        }

        internal float InverseMass => isKinematic || mass <= 0 ? 0 : 1 / mass;

        internal void Integrate(float dt)
        {
            Vector3 v = velocity + _acceleration * dt + _velocityChange + (useGravity ? Physics.Gravity * dt : Vector3.zero);
            Vector3 w = angularVelocity + _angularAcceleration * dt + _angularVelocityChange;
            _acceleration = _velocityChange = _angularAcceleration = _angularVelocityChange = Vector3.zero;
            if (isKinematic) return;
            velocity = Freeze(v * Math.Max(0, 1 - drag * dt), 1);
            angularVelocity = Freeze(w * Math.Max(0, 1 - AngularDrag * dt), 4);
            Roll(dt);
            transform.position += velocity * dt;
            float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0) transform.rotation = Quaternion.AngleAxis(angle, angularVelocity.normalized) * transform.rotation;
        }

        // The slip turns into roll at most by the friction over the step, and then no further than rolling (2/7 of
        // the slip for a solid sphere).
        private void Roll(float dt)
        {
            var sphere = GetComponent<SphereCollider>();
            if (sphere == null || !useGravity || (constraints & RigidbodyConstraints.FreezePositionY) == 0) return;
            float r = sphere.WorldRadius;
            Vector3 slip = Vector3.Cross(angularVelocity, Vector3.down * r);
            float s = slip.magnitude;
            if (s <= 0 || r <= 0) return;
            float friction = sphere.sharedMaterial != null ? sphere.sharedMaterial.dynamicFriction : 0.6f;
            Vector3 dv = slip * (-Math.Min(friction * -Physics.Gravity.y * dt, s * 2 / 7) / s);
            velocity += dv;
            angularVelocity -= Vector3.Cross(Vector3.up, dv) * (3.5f / r);
        }

        // Zeroes the frozen axes of a linear (shift 1) or angular (shift 4) vector.
        internal Vector3 Freeze(Vector3 v, int shift)
        {
            int c = (int)constraints >> shift;
            return new Vector3((c & 1) != 0 ? 0 : v.x, (c & 2) != 0 ? 0 : v.y, (c & 4) != 0 ? 0 : v.z);
        }
    }
}
