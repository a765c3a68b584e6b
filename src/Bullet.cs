/*
 * Declares Bullet as a Projectile subclass that adds no members of its own.
 */
using UnityEngine;

public class Bullet : Projectile
{
}
