using UnityEngine;

public class CameraController : MonoBehaviour
{
    // Frames left to shake; the camera is jolted a little each of them, then set back.
    public int Shake;
    private Vector3 _restPosition;

    void Update()
    {
        if (Shake <= 0)
        {
            _restPosition = transform.position;
            return;
        }

        Shake--;
        transform.position = Shake > 0
            ? _restPosition + new Vector3(Random.Range(-.1f, .1f), Random.Range(-.1f, .1f), 0)
            : _restPosition;
    }
}
