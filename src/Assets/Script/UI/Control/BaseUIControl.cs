using UnityEngine;

/// <summary>
/// Base of the scene UI roots.
/// </summary>
public class BaseUIControl : MonoBehaviour
{
    protected virtual void Update()
    {
    }
}
