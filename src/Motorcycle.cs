using System;
using UnityEngine;

[Serializable]
public class Motorcycle_ControllerJS : MonoBehaviour
{
    /// <summary>
    /// Set when the rider touches the ground. Static, so it outlives a scene load; Start clears it
    /// so that every level begins uncrashed.
    /// </summary>
    public static bool crashed;

    public bool forMobile;

    public Motorcycle_ControllerJS() {
    }

    public virtual void Start()
    {
        crashed = false;
    }

    public virtual void Main()
    {
    }
}

[Serializable]
public class BodyTriggerJS : MonoBehaviour
{
    /// <summary>
    /// Set when the rider's body reaches the finish. Cleared in Start, as crashed is.
    /// </summary>
    public static bool finish;

    public BodyTriggerJS() {
    }

    public virtual void Start()
    {
        finish = false;
    }

    // The finish line is a trigger tagged "Finish"; any other collider is the ground.
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Finish")
        {
            finish = true;
        }
        else
        {
            Motorcycle_ControllerJS.crashed = true;
        }
    }

    public virtual void Main()
    {
    }
}
