/*
 * Makes this camera follow an UltimateOrbitCamera every frame. It always copies the orbit camera's
 * rotation, and copies its position directly except for half a second after a new target is set,
 * when it eases toward it with SmoothDamp. SetCameraTarget points the orbit camera at the
 * builder's selected block and starts that eased stretch.
 */
using UnityEngine;

namespace RoadSystem
{
    public class BuilderCamera : MonoBehaviour
    {
        public static Vector3 desiredPosition;
        public float distance = 10.0f;
        Vector3 targetPosition;
        /// <summary>
        /// Static, so the SmoothDamp velocity is shared by every BuilderCamera instance.
        /// </summary>
        static Vector3 vel = Vector3.zero;
        float touchDist = 0;
        public UltimateOrbitCamera uoc;
        Vector2 lastMousePos = Vector2.zero;
        bool copy = true;

        /// <summary>
        /// Sets the selected block as the orbit camera's target
        /// </summary>
        public void SetCameraTarget()
        {
            if (RoadBuilder.selectedBlock)
            {
                uoc.target = RoadBuilder.selectedBlock.transform;
                copy = false;
                // Copy runs 0.5 seconds later and switches back to direct copying, so the jump to
                // the new target is smoothed rather than instant.
                Invoke("Copy", 0.5f);
            }
        }

        void Copy()
        {
            copy = true;
        }

        void Update()
        {
            if (copy)
            {
                transform.position = uoc.transform.position;
            }
            else
            {
                transform.position = Vector3.SmoothDamp(transform.position, uoc.transform.position, ref vel, 0.2f);
            }
            transform.rotation = uoc.transform.rotation;
        }


        /// <summary>
        /// Rotates this transform by dragging with the left mouse button, where lastMousePos holds
        /// the previous frame's position and zero means no drag is in progress.
        /// </summary>
        void OrbitCamera()
        {
            if (Input.GetMouseButton(0))
            {
                if (lastMousePos != Vector2.zero)
                {
                    float lastDistance = Vector2.Distance(lastMousePos, Input.mousePosition);
                    // The step grows with both the movement and its length: a 10-pixel drag in one
                    // frame is scaled by 10 and by the frame time.
                    Vector3 euler = (Input.mousePosition - new Vector3(lastMousePos.x, lastMousePos.y, 0)) * lastDistance * Time.deltaTime;
                    transform.Rotate(-euler.y, euler.x, 0);
                    // Clears roll, so the drag only changes pitch and yaw.
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
                }


                lastMousePos = Input.mousePosition;
            }
            else
            {
                lastMousePos = Vector2.zero;
            }
        }

    }
}
