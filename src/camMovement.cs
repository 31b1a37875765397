using UnityEngine;

public class camMovement : MonoBehaviour
{
    public float moveSpeed = 10f;
    public float scrollSpeed = 5f;
    public float panSpeed = 0.5f;
    Vector3 lastMousePosition;
    public escButtons esc;

    void Start()
    {
        
    }

    void Update()
    {

        // Keyboard, zoom and panning all stop while the player is typing, so arrow keys and minus
        // typed into a text field don't move the camera.
        if (esc.isTyping == false)
        {
            var move = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0f);
            transform.position += move * moveSpeed * Time.deltaTime;

            float scroll = Input.GetAxis("Mouse ScrollWheel");
            Camera.main.orthographicSize -= scroll * scrollSpeed;

            // The floor is 1 but a value that falls below it is set to 2, so the zoom jumps back
            // up a step instead of sitting exactly on the limit.
            if (Camera.main.orthographicSize < 1f)
            {
                Camera.main.orthographicSize = 2f;
            }

            if (Input.GetKeyDown(KeyCode.Equals))
            {
                // Key zoom moves in steps of 10; a step below the floor of 1 is set to 2, as above.
                Camera.main.orthographicSize = Camera.main.orthographicSize - 10 < 1f ? 2f : Camera.main.orthographicSize - 10;
            }
            if (Input.GetKeyDown(KeyCode.Minus))
            {
                Camera.main.orthographicSize += 10;
            }


            if (Input.GetMouseButtonDown(2)) // Middle Mouse Button
            {
                // The start point is recorded on the press frame so the first drag frame measures
                // movement from where the button went down, not from a stale position.
                lastMousePosition = Input.mousePosition;
            }

            if (Input.GetMouseButton(2)) // Middle Mouse Button held down
            {
                // Calculate mouse movement delta
                Vector3 currentMousePosition = Input.mousePosition;
                // Delta is in screen pixels, so pan distance scales with panSpeed only, not with
                // zoom level or frame time.
                Vector3 delta = currentMousePosition - lastMousePosition;

                // Move the camera in the opposite direction
                Vector3 pan = new Vector3(-delta.x * panSpeed, -delta.y * panSpeed, 0);
                transform.position += pan;

                // Update the last mouse position
                lastMousePosition = Input.mousePosition;
            }
        }
    }
}
