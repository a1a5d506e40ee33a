/*
 * Turns touches into aiming: a touch that begins away from any collider tagged unTouch turns
 * center so its up axis points at the finger and sets unit to the opposite heading. Each move
 * event updates the aim until the touch ends. A coroutine reads Input.touches once per frame and
 * dispatches on each phase, and draggingMode carries state from Began to Ended. A new drag cannot
 * start while the pause, credit or game-over popup is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C_Touch : MonoBehaviour
{
    private RaycastHit2D[] hit;

    private bool draggingMode;

    public Vector2 touchPosition;

    public GameObject center;

    public GameObject unit;

    public Camera touchCamera;

    bool check;

    private void Start()
    {
        StartCoroutine(TouchUpdate());
    }

    /// <summary>
    /// Each pass handles this frame's touches, waits one frame and then starts a fresh copy of
    /// itself; Stationary and Canceled phases are not handled.
    /// </summary>
    private IEnumerator TouchUpdate()
    {
        foreach (Touch touch in Input.touches)
        {
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    TouchStart();
                    break;

                case TouchPhase.Moved:
                    TouchDragging();
                    break;

                case TouchPhase.Ended:
                    TouchEnd();
                    break;
            }
        }

        yield return null;
        StartCoroutine(TouchUpdate());
    }

    private void TouchStart()
    {
        if (!UI_Game.instance.pausePopup.activeSelf && !UI_Game.instance.creditPopup.activeSelf && !UI_Game.instance.gameOverPopup.activeSelf)
        {
            // The ray origin and the aim point are taken from Input.mousePosition, not from the
            // touch struct.
            Vector2 touchScren = touchCamera.ScreenToWorldPoint(Input.mousePosition);

            // A zero direction makes RaycastAll return every collider overlapping that point.
            hit = Physics2D.RaycastAll(touchScren, Vector2.zero);

            check = true;

            foreach (RaycastHit2D hit in hit)
            {
                if (hit.collider != null && hit.collider.gameObject.tag == "unTouch")
                {
                    check = false;
                    break;
                }
            }

            if (check)
            {
                draggingMode = true;

                touchPosition = touchCamera.ScreenToWorldPoint(Input.mousePosition);

                // Example: center at (0,0) and a touch at (1,1) give 45 degrees, so center z is
                // -45 (read back as 315) and unit z is 495, the same as 135.
                Vector2 objectPos = touchPosition - (Vector2)center.transform.position;

                // 단위 벡터
                objectPos.Normalize();

                float angle = Mathf.Atan2(objectPos.y, objectPos.x) * Mathf.Rad2Deg;

                center.transform.rotation = Quaternion.Euler(0, 0, angle - 90);

                Vector3 rotationVector = new Vector3(center.transform.eulerAngles.x, center.transform.eulerAngles.y, center.transform.eulerAngles.z + 180);

                unit.transform.eulerAngles = rotationVector;
            }
        }
    }

    private void TouchDragging()
    {
        if (draggingMode)
        {
            // With the tutorial on and tutorialCount at 0, the tutorial buttons are switched on at
            // every move event.
            if(C_Game.instance.tutorialCount==0 && C_Data.instance.Tutorial)
            {
                UI_Game.instance.tutorialRealButton.SetActive(true);
                UI_Game.instance.tutorialButton.SetActive(true);
                UI_Game.instance.tutorialNextButtonUnTouch.SetActive(true);
            }

            touchPosition = touchCamera.ScreenToWorldPoint(Input.mousePosition);

            Vector2 objectPos = touchPosition - (Vector2)center.transform.position;

            // 단위 벡터
            objectPos.Normalize();

            float angle = Mathf.Atan2(objectPos.y, objectPos.x) * Mathf.Rad2Deg;

            center.transform.rotation = Quaternion.Euler(0, 0, angle - 90);
            
            Vector3 rotationVector = new Vector3(center.transform.eulerAngles.x, center.transform.eulerAngles.y, center.transform.eulerAngles.z+180);

            unit.transform.eulerAngles = rotationVector;
        }        
    }

    private void TouchEnd()
    {
        draggingMode = false;
    }
}
