/*
 * Subtype of Bullet that adds no members of its own.
 */
using UnityEngine;

public sealed class ExploBullet : Bullet
{
}
