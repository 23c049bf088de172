/*
 * Reads taps each frame and raycasts them from the main camera into 3D colliders, passing the hit
 * object and point to InputEventHandler.SetData. On handheld devices it reports every touch that
 * has not ended or been cancelled, on every frame a finger is down. On other devices it reports
 * one event when the left mouse button is released.
 */
using UnityEngine;

public class InputMgr : MonoBehaviour
{

    public InputEventHandler IEH;
    public bool m_bMouseButtonPressed;

    // Update is called once per frame
    void Update()
    {

        if (SystemInfo.deviceType == DeviceType.Handheld)
        {

            if (Input.touchCount >= 1)
            {
                m_bMouseButtonPressed = true;
            }

            // The flag is set only when a touch exists and is cleared at the end, so this block
            // runs exactly on frames with at least one touch.
            if (m_bMouseButtonPressed)
            {

                foreach (Touch touch in Input.touches)
                {

                    if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                    {
                        RaycastHit hit;

                        Ray ray = Camera.main.ScreenPointToRay(touch.position);

                        if (Physics.Raycast(ray, out hit))
                        {
                            IEH.SetData(hit.collider.gameObject,
                                        hit.point.x,
                                        hit.point.y,
                                        hit.point.z,
                                        m_bMouseButtonPressed);

                        }

                    }

                }

                m_bMouseButtonPressed = false;
            }

        }
        else
        {

            // Holding the button only sets the flag; the raycast happens on the first frame after
            // release, so SetData receives false as its pressed argument.
            if (Input.GetMouseButton(0))
            {
                m_bMouseButtonPressed = true;

            }
            else if (m_bMouseButtonPressed)
            {
                m_bMouseButtonPressed = false;

                RaycastHit hit;

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                if (Physics.Raycast(ray, out hit))
                {
                    IEH.SetData(hit.collider.gameObject,
                                hit.point.x,
                                hit.point.y,
                                hit.point.z,
                                m_bMouseButtonPressed);
                }
            }
        }
    }
}
