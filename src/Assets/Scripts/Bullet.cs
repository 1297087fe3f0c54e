/*
 * Moves 0.1 units per physics step toward go_to_pos and is destroyed 0.3 seconds after its first
 * step.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Vector2 go_to_pos;
    float speed;
    Rigidbody2D rig;

    private void Start()
    {
        rig = GetComponent<Rigidbody2D>();
    }
    private void FixedUpdate()
    {
        rig.position = Vector2.MoveTowards(transform.position, go_to_pos, 0.1f);
        Destroy(gameObject, 0.3f);
    }
}
