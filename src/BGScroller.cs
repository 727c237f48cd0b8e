/*
 * Slides the object along its local x axis at scrollSpeed units per second, wrapping back to its
 * start every tileSizeZ units.
 */
using UnityEngine;

public class BGScroller : MonoBehaviour
{
    public float scrollSpeed;
    public float tileSizeZ;
    private Vector3 startPosition;

    void Start()
    {
        startPosition = transform.localPosition;
    }

    void Update()
    {
        float newPosition = Mathf.Repeat(Time.time * scrollSpeed, tileSizeZ);
        transform.localPosition = startPosition + Vector3.right * newPosition;
    }
}
