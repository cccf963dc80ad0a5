/*
 * Implements a horizontal carousel. Cells are placed at x = index × cellWidth under contentHolder,
 * which moves as a whole. While the mouse button is held, the content follows the pointer,
 * projected through innerCamera into the pager's local space. After release, Update either coasts
 * on the last drag speed or eases to the nearest cell. The current index is derived from the
 * content's x and emitted through OnChangeReceiver whenever it changes. ViewCurrentCell moves the
 * current cell into replacedCellHolder, leaving a placeholder in its sibling slot, and
 * PutViewedCellBack returns it there.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UniRx;
using TelsaFen.MeldaVel.Client.Util;

namespace TelsaFen.MeldaVel.Client.Scenes.Creatures.Views
{
  public class ViewPagerBehaviour : MonoBehaviour
  {
    [SerializeField]
    private Camera innerCamera;

    [SerializeField]
    private Transform contentHolder;

    [SerializeField]
    private Transform replacedCellHolder;

    [SerializeField]
    private float cellWidth = 1.0f;

    [SerializeField]
    private float lerpSpeed = 1.0f;

    [SerializeField]
    private float inertiaForce = 1.0f;

    [SerializeField]
    private float friction = 1.0f;

    [SerializeField]
    private int cellsCount = 8;

    [SerializeField]
    private List<GameObject> cells = new List<GameObject>();

    private int currentElement;

    /// <summary>
    /// Starts at -1 so the first Update always emits the initial index.
    /// </summary>
    private int lastCurrentElement = -1;

    private GameObject replacementObject;

    private GameObject replacedCell;

    private int replacedElement = -1;

    private Vector3 lastMousePosition = Vector3.zero;

    private ISubject<int> onChageSubject = new Subject<int>();

    /// <summary>
    /// The per-frame horizontal pointer delta in pixels, scaled by inertiaForce, recorded while
    /// dragging. After release, Update uses it for coasting.
    /// </summary>
    private float lastAcceleration;

    /// <summary>
    /// The gap between the content's x and the pointer's local x at press time, so the content
    /// keeps the point that was grabbed.
    /// </summary>
    private float startContentposition;

    private bool isDrag;

    public void SetObjects(List<GameObject> objects)
    {
      // Clear destroys the previous cells immediately, so the new set starts from an empty list.
      Clear();
      contentHolder.localPosition = Vector3.zero;
      cellsCount = objects.CountSafe();
      for (int i = 0; i < cellsCount; i++)
      {
        GameObject go = objects[i];
        go.transform.SetParent(contentHolder);
        // For example, with cellWidth 2 the fourth cell (i = 3) sits at x = 6.
        go.transform.localPosition = new Vector3(i * cellWidth, 0, 0);
        go.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
        cells.Add(go);
      }
    }

    public void Empty(int count)
    {
      // Each placeholder GameObject is created at the scene root and then reparented by
      // SetObjects.
      this.SetObjects(Enumerable.Range(0, count).Select(i => new GameObject()).ToList());
    }

    public void Replace(int index, GameObject newObject)
    {
      // An index outside cells throws. The new object takes the old cell's local pose, and the old
      // cell is destroyed at once.
      var goToReplace = cells[index];
      if (null != goToReplace)
      {
        newObject.transform.SetParent(contentHolder);
        newObject.transform.localPosition = goToReplace.transform.localPosition;
        newObject.transform.localRotation = goToReplace.transform.localRotation;
        cells[index] = newObject;
        DestroyImmediate(goToReplace);
      }
    }

    public bool IsEmptyAt(int index)
    {
      var cell = cells[index];
      // A null cell counts as not empty.
      return cell != null && cell.IsEmptyUnsafe();
    }

    public void ViewCurrentCell()
    {
      // Needs a holder and a currentElement inside the cell list; with no cells, Update leaves
      // currentElement at -1, so nothing happens.
      if (null != replacedCellHolder && null != cells && cells.Count > currentElement && currentElement > -1)
      {
        // Replace element to permanent container
        replacedElement = currentElement;
        replacedCell = cells[replacedElement];
        // The placeholder keeps the cell's sibling index and local pose, so PutViewedCellBack can
        // find where the cell belongs. The cells list still refers to the moved cell.
        replacementObject = new GameObject("__mf_replaced_cell");

        var localPosition = replacedCell.transform.localPosition;
        var localRotation = replacedCell.transform.localEulerAngles;
        replacedCell.transform.SetParent(replacedCellHolder);
        // Inside the holder the cell is reset to an identity transform.
        replacedCell.transform.localPosition = Vector3.zero;
        replacedCell.transform.localScale = Vector3.one;
        replacedCell.transform.localEulerAngles = Vector3.zero;

        replacementObject.transform.SetParent(contentHolder);
        replacementObject.transform.SetSiblingIndex(replacedElement);
        replacementObject.transform.localPosition = localPosition;
        replacementObject.transform.localEulerAngles = localRotation;
      }
    }

    public void PutViewedCellBack()
    {
      if (null != replacedCell && null != replacementObject)
      {
        // The placeholder's sibling index names the slot to return to; the cells list is used only
        // for a bounds check.
        var index = replacementObject.transform.GetSiblingIndex();
        if (null != cells && cells.Count > index && index > -1)
        {
          var localPosition = replacementObject.transform.localPosition;
          var localRotation = replacementObject.transform.localEulerAngles;
          // The placeholder is moved out of contentHolder first, because Destroy is deferred to
          // the end of the frame. This frees its sibling slot so SetSiblingIndex puts the cell
          // back in the same position.
          replacementObject.transform.SetParent(gameObject.transform);
          replacedCell.transform.SetParent(contentHolder);
          replacedCell.transform.localPosition = localPosition;
          replacedCell.transform.SetSiblingIndex(index);
          replacedCell.transform.localScale = Vector3.one;
          replacedCell.transform.localEulerAngles = localRotation;
          Destroy(replacementObject);
          // Clearing replacedCell makes a repeated call do nothing.
          replacedCell = null;
        }
      }
    }

    public void Clear()
    {
      foreach (GameObject go in cells)
      {
        // DestroyImmediate removes the cells within this frame, before SetObjects adds their
        // replacements.
        DestroyImmediate(go);
      }
      cells.Clear();
    }

    public IObservable<int> OnChangeReceiver => onChageSubject;
    private void Update()
    {
      // The change check runs before this frame's input and snapping, so an index computed now is
      // reported on the next frame.
      if (lastCurrentElement != currentElement)
      {
        lastCurrentElement = currentElement;
        onChageSubject.OnNext(currentElement);
      }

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
        // With cellWidth 1, x = -2.4 rounds to -2, giving index 2. Positive x clamps to 0, and x
        // beyond the last cell clamps to the last index; both stop coasting. With no cells, the
        // second bound is +cellWidth, so any x ≤ 0 sets -1.
        var localXPosition = contentHolder.localPosition.x;
        if (localXPosition > 0)
        {
          currentElement = 0;
          lastAcceleration = 0.0f;
        }
        else if (localXPosition < -(cells.Count - 1) * cellWidth)
        {
          currentElement = cells.Count - 1;
          lastAcceleration = 0.0f;
        }
        else
        {
          currentElement = Mathf.Abs(Mathf.RoundToInt(localXPosition / cellWidth));
        }

        // Coasting continues while the speed exceeds 0.5. The speed is clamped to ±inertiaForce
        // and decays toward zero by friction × deltaTime / inertiaForce each frame. Once the speed
        // drops below 0.5, the content eases to -currentElement × cellWidth instead.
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
          lastAcceleration = Mathf.Lerp(lastAcceleration, 0.0f, friction * Time.deltaTime / inertiaForce);
          contentHolder.localPosition = Vector3.Lerp(contentHolder.localPosition, new Vector3(contentHolder.localPosition.x + lastAcceleration, 0, 0), Time.deltaTime * lerpSpeed);
        }
        else
        {
          contentHolder.localPosition = Vector3.Lerp(contentHolder.localPosition, new Vector3(-currentElement * cellWidth, 0, 0), Time.deltaTime * lerpSpeed);
        }
      }

    }

    private void OnMouseButtonDown()
    {
      isDrag = true;
      lastMousePosition = Input.mousePosition;

      // The pointer is projected at the camera-to-pager distance, so the world point lies in the
      // pager's depth before it is converted to local space.
      var worldPoint = innerCamera.ScreenToWorldPoint(new Vector3(lastMousePosition.x, lastMousePosition.y, Vector3.Distance(innerCamera.transform.position, transform.position)));
      var localPoint = transform.InverseTransformPoint(worldPoint);
      startContentposition = contentHolder.localPosition.x - localPoint.x;
    }

    private void OnMouseButton()
    {
      // The value is positive when the pointer moves right on screen.
      lastAcceleration = (Input.mousePosition.x - lastMousePosition.x) * inertiaForce;
      lastMousePosition = Input.mousePosition;

      var worldPoint = innerCamera.ScreenToWorldPoint(new Vector3(lastMousePosition.x, lastMousePosition.y, Vector3.Distance(innerCamera.transform.position, transform.position)));
      var localPoint = transform.InverseTransformPoint(worldPoint);


      // While the button is held, the content tracks the pointer exactly, without easing.
      contentHolder.localPosition = new Vector3(localPoint.x + startContentposition, 0, 0);
    }

    private void OnMouseButtonUp()
    {
      // Release repeats Update's index and clamp logic, so currentElement is correct in the same
      // frame that dragging ends.
      isDrag = false;
      var localXPosition = contentHolder.localPosition.x;
      if (localXPosition > 0)
      {
        currentElement = 0;
        lastAcceleration = 0.0f;
      }
      else if (localXPosition < -(cells.Count - 1) * cellWidth)
      {
        currentElement = cells.Count - 1;
        lastAcceleration = 0.0f;
      }
      else
      {
        currentElement = Mathf.Abs(Mathf.RoundToInt(localXPosition / cellWidth));
      }
    }
  }
}
