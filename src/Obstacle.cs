/*
 * Abstract base for obstacles. Subclasses must implement Spawn; Impacted does nothing unless it is
 * overridden.
 */
using UnityEngine;

public abstract class Obstacle : MonoBehaviour
{
    public virtual void Impacted()
    {
        // Do nothing.
    }

    public abstract void Spawn(Vector3 position, Quaternion rotation, Transform objctRoot);
}
