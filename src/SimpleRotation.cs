using UnityEngine;

public class SimpleRotation : MonoBehaviour
{
    public float RotationTime;
    public Vector3 EulerRotationAmt;
    Quaternion _targetRotation;

    // Use this for initialization
    void Start()
    {
        _targetRotation = Quaternion.Euler(EulerRotationAmt);
    }

    // Update is called once per frame
    void Update()
    {
        // Reads the world rotation but writes the local one; the rotation eases toward
        // _targetRotation a little each frame.
        transform.localRotation = Quaternion.Slerp(transform.rotation, _targetRotation, Time.deltaTime);
    }
}
