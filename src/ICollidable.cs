using UnityEngine;

/// <summary>
/// Anything that CollisionMGR pushes apart and the AI steers around: its mass and velocity for
/// the push, its centre and inner radius for nearest-approach tests.
/// </summary>
public interface ICollidable
{
    float Mass { get; }
    Vector3 Velocity { get; set; }
    Vector3 LastPosition { get; }
    Transform CachedTransform { get; }
    float InnerBoundingRadius { get; }
    Vector3 CenterPosition { get; }
    ActiveObject ActiveObj { get; }
}
