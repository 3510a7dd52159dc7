using UnityEngine;

// Script not used by player. Used for enemy planes that move around randomly
public class RandomLeftRight : MonoBehaviour
{
    float XControlPosition;
    float acceleration;
    float MovementLimit = 4;
    float Speed = 0.3f;
    public ObjectPool.PoolableObjectType BulletObject;
    public GameObject BulletObjectCopy;
    public Transform MuzzleObject;

    private Vector3 _tempOffset = new Vector3();

    // Use this for initialization
    void Start()
    {

    }

    public void NewDirection()
    {

        // Each check rolls a new number, so a change happens about 3 times in 200 calls, and the
        // earlier branches are a bit more likely.
        if (Random.Range(0, 200) == 1) // set to turn left
        {
            acceleration = -1;
        }
        else if (Random.Range(0, 200) == 2) // set to turn right
        {
            acceleration = 1;
        }
        else if (Random.Range(0, 200) == 3) // set straight
        {
            acceleration = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        NewDirection();
        // The values ±1 set above are clamped to ±0.1 here, which is what the motion uses.
        acceleration = Mathf.Clamp(acceleration, -0.1f, 0.1f);

        // The sign is flipped, so an acceleration of -1 moves the plane toward a larger
        // XControlPosition.
        XControlPosition -= acceleration * (60 * Time.deltaTime);

        if (XControlPosition > MovementLimit)
        {
            XControlPosition = MovementLimit;
            NewDirection();
        }
        else if (XControlPosition < 0)
        {
            XControlPosition = 0;
            NewDirection();
        }

        // About one frame in 250 fires a pair of bullets.
        if (Random.Range(0, 250) == 1)
        {
            Shoot(.8f, _tempOffset);
            Shoot(-.8f, _tempOffset);
        }

        transform.rotation = Quaternion.Slerp(transform.rotation,
                        Quaternion.Euler(0, 0, 90 * Mathf.Clamp(acceleration * 2, -1, 1)), Time.deltaTime / 0.1f);

        // The plane closes Speed times the gap to its centred target x each frame; y and z stay.
        transform.position -= new Vector3((transform.position.x -
            (XControlPosition - MovementLimit * 0.5f)) * Speed, 0, 0);

    }

    private void Shoot(float sideOffset, Vector3 spawnOffset)
    {
        if (BulletObject != ObjectPool.PoolableObjectType.NotDefined)
        {
            BulletObjectCopy = ObjectPool.instance.GetObjectForType(BulletObject,
                transform.position + Vector3.forward * .5f + spawnOffset, transform.rotation);
            BulletObjectCopy.transform.Translate(Vector3.left * sideOffset);

            if (MuzzleObject)
            {
                Instantiate(MuzzleObject,
                    BulletObjectCopy.transform.position - Vector3.forward * .15f,
                    BulletObjectCopy.transform.rotation);
            }

            BulletObjectCopy.transform.forward = transform.forward;

            Bullet bullet = BulletObjectCopy.GetComponent<Bullet>();
            bullet.BulletSource = Bullet.BulletSourceType.Light;
            // Enemy bullets use a fixed speed of 15.
            bullet.CurrentSpeed = 15;
        }
    }
}
