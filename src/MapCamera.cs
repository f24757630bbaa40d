/*
 * Drags the main camera up and down the level map with a single touch and keeps its height between
 * startMap and endMap. Awake restores the height saved under the "Camera" preference, which
 * Map_Manager.PlayGame writes. Each Update measures how far the finger has moved vertically since
 * the touch began and offsets the camera from where it was at that moment.
 */
using UnityEngine;

public class MapCamera : MonoBehaviour {
    public float speed = .1f;
    public float startMap;
    public float endMap;
    Touch startTouch;
    Touch curTouch;

    Vector2 _prevPosition;
    Vector2 curPosition;
    public Camera Camera;

    bool touched = false;
    Vector3  currenPos ;
    Vector3 prevPos;
    Camera cam;


    public void Awake() {
        cam = Camera.main;
        cam.transform.position = new Vector3(cam.transform.position.x,PlayerPrefs.GetFloat("Camera"), cam.transform.position.z);
        // PlayerPrefs.GetFloat returns 0 for a missing key, so a first visit starts the camera at
        // startMap. A saved height of exactly 0 does the same.
        if (PlayerPrefs.GetFloat("Camera")==0) {
            cam.transform.position = new Vector3(cam.transform.position.x, startMap, cam.transform.position.z);
        }
        currenPos = cam.transform.position;
    }

    public void Update() {
        HandleTouchInput();
    }

    void HandleTouchInput()
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                startTouch = Input.GetTouch(0);
                print(_prevPosition);
                // Each Moved frame offsets from this position, not from the previous frame, so the
                // camera stays tied to where the touch started.
                prevPos = cam.transform.position;
            }

            if (touch.phase == TouchPhase.Moved)
            {
                curPosition = touch.position;
                // Start minus current moves the camera opposite to the finger. With speed 0.1, a
                // finger going from y=100 to y=300 gives -200 * 0.1 = -20, so the camera drops 20
                // units. The x and z here are zero, so the next line takes them from prevPos.
                currenPos = new Vector3(0, (startTouch.position - curPosition).y * speed, 0);
                cam.transform.position = currenPos + prevPos;

            }

            if (touch.phase == TouchPhase.Ended)
            {
                currenPos = cam.transform.position;
            }

            // Clamping runs on every single-touch frame, whatever the phase, so even the start
            // position is pulled back into range.
            if (cam.transform.position.y <startMap)
            {
                cam.transform.position = new Vector3(cam.transform.position.x, startMap, cam.transform.position.z);
            }

            if (cam.transform.position.y > endMap)
            {
                cam.transform.position = new Vector3(cam.transform.position.x, endMap, cam.transform.position.z);
            }
        }
    }

    void HandleMouseInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _prevPosition = Input.mousePosition;
            prevPos = cam.transform.position;

        }

        else if (Input.GetMouseButton(0))
        {
            currenPos = new Vector3(0, (_prevPosition - (Vector2)Input.mousePosition).y * speed, 0);
            cam.transform.position = currenPos + prevPos;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            currenPos = cam.transform.position;
        }
        else
        {
            cam.transform.position = currenPos;
        }

        if (cam.transform.position.y < startMap)
        {
            cam.transform.position = new Vector3(cam.transform.position.x, startMap, cam.transform.position.z);
        }

        if (cam.transform.position.y > endMap)
        {
            cam.transform.position = new Vector3(cam.transform.position.x, endMap, cam.transform.position.z);
        }
    }
}
