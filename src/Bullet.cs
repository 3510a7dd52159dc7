/*
 * Moves its object along its own forward axis at CurrentSpeed units per second each frame.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public enum BulletSourceType
    {
        Light
    }

    public BulletSourceType BulletSource;
    public float CurrentSpeed;

    void Update()
    {
        transform.Translate(Vector3.forward * CurrentSpeed * Time.deltaTime);
    }
}
