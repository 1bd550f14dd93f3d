// Stand-in for the Unity engine (UnityEngine.Rigidbody2D), not the engine itself: a body that Physics2D.Simulate
// moves by its velocity each fixed step (dynamic bodies also take gravity, forces and drag); position and rotation
// are its transform's.
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        Vector2 m_Velocity;
        internal Vector2 force;
        internal float torque;
        internal bool sleeping;

        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float angularVelocity;

        public Vector2 velocity
        {
            get => m_Velocity;
            set
            {
                m_Velocity = value;
                if (value != Vector2.zero) sleeping = false;
            }
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            sleeping = false;
            if (mode == ForceMode2D.Impulse) m_Velocity += force / mass;
            else this.force += force;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            sleeping = false;
            if (mode == ForceMode2D.Impulse) angularVelocity += torque / mass * Mathf.Rad2Deg;
            else this.torque += torque;
        }

        /// <summary>Stops the body (velocity and pending forces cleared) until WakeUp, a force or a new velocity.</summary>
        public void Sleep()
        {
            sleeping = true;
            m_Velocity = Vector2.zero;
            angularVelocity = 0f;
            force = Vector2.zero;
            torque = 0f;
        }

        public void WakeUp() { sleeping = false; }


        /// <summary>One fixed step of motion (inertia is taken as the mass).</summary>
        internal void Step(float dt)
        {
            if (bodyType == RigidbodyType2D.Static || sleeping) { force = Vector2.zero; torque = 0f; return; }
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                m_Velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
                m_Velocity *= 1f / (1f + drag * dt);
                angularVelocity += torque / mass * Mathf.Rad2Deg * dt;
                angularVelocity *= 1f / (1f + angularDrag * dt);
            }
            force = Vector2.zero;
            torque = 0f;
            if (m_Velocity.x != 0f || m_Velocity.y != 0f) position += m_Velocity * dt;
            if (angularVelocity != 0f) transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
        }
    }
}
