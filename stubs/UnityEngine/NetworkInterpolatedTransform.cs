// Stand-in for the outside NetworkInterpolatedTransform script (used by name in src/NetworkInit.cs): on the owner writes position and rotation in OnSerializeNetworkView; elsewhere moves the transform toward what arrives.
using UnityEngine;

public class NetworkInterpolatedTransform : MonoBehaviour
{
    Vector3 targetPosition;
    float step; // distance per frame, so the target is reached by the next update (4 frames)
    bool received;

    public void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {
        Vector3 position = transform.position;
        Quaternion rotation = transform.rotation;
        stream.Serialize(ref position);
        stream.Serialize(ref rotation);
        if (stream.isWriting) return;
        targetPosition = position;
        step = Vector3.Distance(transform.position, position) / 4f;
        transform.rotation = rotation;
        received = true;
    }

    public void Update()
    {
        if (received) transform.position = Vector3.MoveTowards(transform.position, targetPosition, step);
    }
}
