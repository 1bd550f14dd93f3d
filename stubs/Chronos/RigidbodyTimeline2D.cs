// Stand-in for Chronos (Chronos.RigidbodyTimeline2D), not the package itself: forces, velocity and gravity of a
// Rigidbody2D as seen in its timeline's time; the body moves at the timeline's time scale and stands still while it
// is paused (forces added then are lost).
using UnityEngine;

namespace Chronos
{
    public class RigidbodyTimeline2D
    {
        readonly Timeline timeline;
        readonly Rigidbody2D body;
        float appliedScale = 1;
        float gravity;
        Vector2 pausedVelocity;
        float pausedAngularVelocity;

        internal RigidbodyTimeline2D(Timeline timeline, Rigidbody2D body)
        {
            this.timeline = timeline;
            this.body = body;
            gravity = body.gravityScale;
        }

        internal bool BelongsTo(Timeline owner) => ReferenceEquals(timeline, owner) && body != null;

        public Vector2 velocity
        {
            get
            {
                Sync();
                return appliedScale > 0 ? body.velocity / appliedScale : pausedVelocity;
            }
        }

        public float gravityScale
        {
            get => gravity;
            set
            {
                Sync();
                gravity = value;
                body.gravityScale = gravity * appliedScale * appliedScale;
            }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            Sync();
            body.AddForce(force * (mode == ForceMode2D.Impulse ? appliedScale : appliedScale * appliedScale), mode);
        }

        public void AddTorque(float torque)
        {
            Sync();
            body.AddTorque(torque * appliedScale * appliedScale);
        }

        /// <summary>Rescales the body's velocities and gravity when the timeline's time scale has changed.</summary>
        internal void Sync()
        {
            float scale = timeline.timeScale;
            if (scale == appliedScale) return;
            Vector2 v = appliedScale > 0 ? body.velocity / appliedScale : pausedVelocity;
            float w = appliedScale > 0 ? body.angularVelocity / appliedScale : pausedAngularVelocity;
            if (scale == 0)
            {
                pausedVelocity = v;
                pausedAngularVelocity = w;
            }
            body.velocity = v * scale;
            body.angularVelocity = w * scale;
            body.gravityScale = gravity * scale * scale;
            appliedScale = scale;
        }
    }
}
