/*
 * Drives a horizontal strip of cells in 3D space that is scrolled by swiping. Init fills
 * contentHolder with cellsCount copies of TestObject, spaced cellWidth apart along x. Each frame,
 * Update reads the left mouse button: a press stores the offset between pointer and content,
 * holding drags the content and records a velocity in lastAcceleration, and release picks the
 * nearest cell. While no drag is active, the content either coasts on the decaying
 * lastAcceleration or eases toward the chosen cell's position.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TelsaFen.MeldaVel.Client.Util
{
    public class ScrollView3DBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Camera camera;

        [SerializeField]
        private GameObject TestObject;

        [SerializeField]
        private Transform contentHolder;

        /// <summary>
        /// Spacing between cells: cell i is in place when contentHolder's local x equals -i *
        /// cellWidth.
        /// </summary>
        [SerializeField]
        private float cellWidth = 1f;

        [SerializeField]
        private float lerpSpeed = 1f;

        /// <summary>
        /// Scales pointer movement into lastAcceleration, caps its magnitude while coasting, and
        /// divides the friction rate.
        /// </summary>
        [SerializeField]
        private float inertiaForce = 1f;

        [SerializeField]
        private float friction = 1f;

        [SerializeField]
        private int cellsCount = 8;

        /// <summary>
        /// Holds the cells created by Init, and their count sets the scroll limits.
        /// </summary>
        [SerializeField]
        private List<GameObject> currentCells = new List<GameObject>();

        private Vector3 lastMousePosition = Vector3.zero;

        private int currentElement;

        private float lastAcceleration;

        /// <summary>
        /// Offset from the pointer's local x to the content's x at the press, which keeps the
        /// content from jumping when the drag starts.
        /// </summary>
        private float startContentposition;

        private bool isDrag;

        public void Init()
        {
            Clear();

            for (int i = 0; i < cellsCount; i++)
            {
                GameObject objCell = Instantiate(TestObject);

                Add(objCell);

                // localPosition is assigned after parenting, so the cell lands at i * cellWidth
                // inside contentHolder.
                objCell.transform.SetParent(contentHolder);

                objCell.transform.localPosition = new Vector3(i * cellWidth, 0, 0);

                currentCells.Add(objCell);
            }
        }

        public void AddRange(List<GameObject> cells)
        {

        }

        public void Add(GameObject cell)
        {

        }

        public void Clear()
        {
            foreach (GameObject cell in currentCells)
            {
                // Destroy takes effect at the end of the frame, while the list is emptied
                // immediately.
                Destroy(cell);
            }

            currentCells.Clear();
        }

        void Awake()
        {
        }

        void Start()
        {
        }

        void Update() 
        {
            // The press is handled before the hold, and GetMouseButton is also true on the press
            // frame, so the first hold sees zero movement.
            if (Input.GetMouseButtonDown(0))
            {
                OnMouseButtonDown();
            }

            if (Input.GetMouseButton(0))
            {
                OnMouseButton();
            }

            if (Input.GetMouseButtonUp(0))
            {
                OnMouseButtonUp();
            }

            if (!isDrag)
            {
                float localXPosition = contentHolder.localPosition.x;

                // Past the first cell (x above 0) or past the last cell, the nearest end cell is
                // chosen and inertia is dropped.
                if (localXPosition > 0)
                {
                    currentElement = 0;
                    lastAcceleration = 0;
                }
                else if (localXPosition < -(currentCells.Count - 1) * cellWidth)
                {
                    currentElement = currentCells.Count - 1;
                    lastAcceleration = 0;
                }
                else
                {
                    // With cellWidth 1 and x at -2.4, RoundToInt gives -2, so element 2 is chosen.
                    currentElement = Mathf.Abs(Mathf.RoundToInt(localXPosition / cellWidth));
                }

                // At 0.5 or below, coasting stops and the content eases toward its cell instead.
                if (Mathf.Abs(lastAcceleration) > 0.5f)
                {
                    if (lastAcceleration > inertiaForce)
                    {
                        lastAcceleration = inertiaForce;
                    }
                    else if (lastAcceleration < -inertiaForce)
                    {
                        lastAcceleration = -inertiaForce;
                    }

                    Debug.Log(lastAcceleration);

                    // The decay rate is friction * deltaTime / inertiaForce, so with both at 1 and
                    // 60 frames per second about 1.7% of the velocity is lost per frame.
                    lastAcceleration = Mathf.Lerp(lastAcceleration, 0, friction * Time.deltaTime / inertiaForce);

                    // Moves the fraction deltaTime * lerpSpeed of the way, clamped to 1, toward a
                    // point lastAcceleration ahead on x.
                    contentHolder.localPosition = Vector3.Lerp(contentHolder.localPosition, new Vector3((contentHolder.localPosition.x + lastAcceleration), 0, 0), Time.deltaTime * lerpSpeed);
                }
                else
                {
                    // Eases toward the rest position of currentElement using the same clamped
                    // fraction of the remaining distance.
                    contentHolder.localPosition = Vector3.Lerp(contentHolder.localPosition, new Vector3((-currentElement * cellWidth), 0, 0), Time.deltaTime * lerpSpeed);
                }
            }
        }

        void OnMouseButtonDown()
        {
            isDrag = true;

            lastMousePosition = Input.mousePosition;

            // Projects the pointer at the camera's distance to this object, so it maps near the
            // strip, then converts it into this object's local space.
            Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(lastMousePosition.x, lastMousePosition.y, Vector3.Distance(camera.transform.position, transform.position)));

            Vector3 localPoint = transform.InverseTransformPoint(worldPoint);

            startContentposition = contentHolder.localPosition.x - localPoint.x;
        }

        void OnMouseButton()
        {
            // Horizontal pixel movement since the last frame, times inertiaForce: a 12 px move
            // with inertiaForce 1 gives 12, which is capped to 1 once coasting begins.
            lastAcceleration = (Input.mousePosition.x - lastMousePosition.x) * inertiaForce;

            lastMousePosition = Input.mousePosition;

            Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(lastMousePosition.x, lastMousePosition.y, Vector3.Distance(camera.transform.position, transform.position)));

            Vector3 localPoint = transform.InverseTransformPoint(worldPoint);

            // Pins y and z to 0, so the content moves only along x.
            contentHolder.localPosition = new Vector3(localPoint.x + startContentposition, 0, 0);
        }

        void OnMouseButtonUp()
        {
            isDrag = false;



            // Repeats the end checks from Update, so a release past either end cancels inertia at
            // once.
            float localXPosition = contentHolder.localPosition.x;

            if (localXPosition > 0)
            {
                currentElement = 0;
                lastAcceleration = 0;
            }
            else if (localXPosition < -(currentCells.Count - 1) * cellWidth)
            {
                currentElement = currentCells.Count - 1;
                lastAcceleration = 0;
            }
            else
            {
                currentElement = Mathf.Abs(Mathf.RoundToInt(localXPosition / cellWidth));
            }
        }
    }
}
