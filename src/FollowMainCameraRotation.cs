/*
 * Copies the main camera's rotation onto this object each frame.
 */
using UnityEngine;

public class FollowMainCameraRotation : MonoBehaviour
{
    void Update()
    {
        gameObject.transform.rotation = Camera.mainCamera.transform.rotation;
    }
}
