/*
 * Pans the camera with WASD at speed units per second, then pulls it back inside the integer
 * bounds set in the Inspector, once each frame.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public float speed;
    public int left_Bound;
    public int right_Bound;
    public int up_Bound;
    public int down_Bound;
    private void Update()
    {
        // Movement runs before clamping so the bounds check sees this frame's new position.
        CheckDownKeys();
        GetCamInsideBounds();
    }
    private void GetCamInsideBounds()
    {
        // In this else-if chain at most one bound is corrected per frame, checked left, right, up,
        // then down, so a position past both an x and a y bound gets its y corrected on the next
        // frame.
        if(transform.position.x < left_Bound)
        {
            transform.position = new Vector3(left_Bound, transform.position.y, transform.position.z);
        }
        else if(transform.position.x > right_Bound)
        {
            transform.position = new Vector3(right_Bound, transform.position.y, transform.position.z);
        }
        else if (transform.position.y > up_Bound)
        {
            transform.position = new Vector3(transform.position.x, up_Bound, transform.position.z);
        }
        else if (transform.position.y < down_Bound)
        {
            transform.position = new Vector3(transform.position.x, down_Bound, transform.position.z);
        }
    }
    private void CheckDownKeys()
    {
        // Only one key moves the camera per frame, with priority W, S, D, A, so holding two keys
        // never moves it diagonally; each step is speed times Time.deltaTime, e.g. speed 5 at 60
        // fps is about 0.083 units.
        if (Input.GetKey(KeyCode.W))
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + Vector2.up.y * speed * Time.deltaTime, transform.position.z);
        }
        else if (Input.GetKey(KeyCode.S))
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + Vector2.down.y * speed * Time.deltaTime, transform.position.z);
        }
        else if (Input.GetKey(KeyCode.D))
        {
            transform.position = new Vector3(transform.position.x + Vector2.right.x * speed * Time.deltaTime, transform.position.y, transform.position.z);
        }
        else if (Input.GetKey(KeyCode.A))
        {
            transform.position = new Vector3(transform.position.x + Vector2.left.x * speed * Time.deltaTime , transform.position.y, transform.position.z);
        }
    }
}
