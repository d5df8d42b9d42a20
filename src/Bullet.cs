using System;
using UnityEngine;

/// <summary>
/// Base for projectile components; the BulletType field sets how the projectile behaves.
/// </summary>
[Serializable]
public class Bullet : MonoBehaviour
{
    /// <summary>
    ///  Bullet properties;
    /// </summary>
    public BulletType type;
}
