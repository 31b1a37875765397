using UnityEngine;

public class makerCam : MonoBehaviour
{
    public float moveSpeed = 10f;
    public float scrollSpeed = 5f;
    public float panSpeed = 0.5f;
    private Vector3 lastMousePosition;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 move = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0f);
        // Scaled by deltaTime so keyboard movement speed does not depend on frame rate.
        transform.position += move * moveSpeed * Time.deltaTime;

        float scroll = Input.GetAxis("Mouse ScrollWheel");
        Camera.main.orthographicSize -= scroll * scrollSpeed;

        //zoom scroll
        if (Camera.main.orthographicSize < 1f)
        {
            // Below 1 the size snaps to 2, not 1, giving a small bounce back out.
            Camera.main.orthographicSize = 2f;
        }
        if (Input.GetKeyDown(KeyCode.Equals))
        {
            // Keys step by 10; a step below 1 snaps to 2, as the floor check above does.
            Camera.main.orthographicSize = Camera.main.orthographicSize - 10 < 1f ? 2f : Camera.main.orthographicSize - 10;
        }
        if (Input.GetKeyDown(KeyCode.Minus))
        {
            Camera.main.orthographicSize += 10;
        }

        //middle mouse pan
        if (Input.GetMouseButtonDown(2))
        {
            // Pan anchor is reset on press so the first drag frame has no jump.
            lastMousePosition = Input.mousePosition;
        }

        if (Input.GetMouseButton(2))
        {
            Vector3 currentMousePosition = Input.mousePosition;
            Vector3 delta = currentMousePosition - lastMousePosition;
            // Negated so the view follows the cursor drag; pixel delta times panSpeed, 100 pixels
            // at 0.5 is 50 units.
            Vector3 panMove = new Vector3(-delta.x * panSpeed, -delta.y * panSpeed, 0f);
            transform.position += panMove;
            lastMousePosition = currentMousePosition;
        }
    }
}
