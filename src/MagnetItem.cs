using UnityEngine;

/// <summary>
/// An item the magnet booster pulls towards the player; Reset puts it back where it started.
/// </summary>
public class MagnetItem : MonoBehaviour
{
    public float speed = 2f;
    private Vector3 startPosition;

    void Start()
    {
        startPosition = transform.position;
    }

    public void Move(Transform target)
    {
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed);
    }

    public void Reset()
    {
        transform.position = startPosition;
    }
}
