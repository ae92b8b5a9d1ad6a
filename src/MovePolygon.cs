using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// A piece in the bottom bar. Once lifted it follows the finger and reports the drag until the
/// finger lifts.
/// </summary>
public class MovePolygon : MonoBehaviour
{
    public static Action<MovePolygon> mouseDownHandler;
    public static Action<MovePolygon> mouseDragHandler;
    public static Action<MovePolygon> mouseUpHandler;

    // The camera that sees the bar.
    public static Camera cam;

    // Set while pieces fly or fade in; a piece cannot be lifted then.
    public static bool isAnimating;

    // Scale of the effects that fly faces in from outside the model.
    public static float globalScale = 1f;

    [HideInInspector]
    public int faceIndex;

    [HideInInspector]
    public int faceID;

    [HideInInspector]
    public Mesh polyMesh;

    [HideInInspector]
    public float itemWidth;

    // World position of the piece's slot in the bar, taken when it is lifted.
    [HideInInspector]
    public Vector3 originPosition;

    const float restoreTime = 0.2f;

    bool isMoving;

    // Lifted during an animation: ignored until the finger lifts.
    bool isRefused;

    void Awake()
    {
        polyMesh = GetComponent<MeshFilter>().mesh;
    }

    /// <summary>
    /// Puts the number on the piece as its child 0, dark on light colours and light on dark ones.
    /// </summary>
    public void AddNumber(Transform piece, int number, Color color, GameObject numberPrefab)
    {
        GameObject numberObject = Instantiate(numberPrefab);
        numberObject.transform.SetParent(piece, false);
        // Just in front of the piece, towards the camera.
        Bounds bounds = piece.GetComponent<MeshFilter>().mesh.bounds;
        numberObject.transform.localPosition = new Vector3(bounds.center.x, bounds.center.y, bounds.min.z - 0.01f);

        TextMesh textMesh = numberObject.GetComponent<TextMesh>();
        textMesh.text = number.ToString();
        float brightness = color.r * 0.299f + color.g * 0.587f + color.b * 0.114f;
        textMesh.color = brightness > 0.5f ? Color.black : Color.white;
    }

    /// <summary>
    /// The piece is being lifted out of the bar.
    /// </summary>
    public void OnMouseDown1()
    {
        if (isAnimating)
        {
            isRefused = true;
            return;
        }
        if (mouseDownHandler != null)
        {
            mouseDownHandler(this);
        }
    }

    /// <summary>
    /// From now the piece follows the finger. meshChanged: its face was rebuilt for the current
    /// view, so the collider is fitted again.
    /// </summary>
    public void StartMoving(bool meshChanged)
    {
        if (meshChanged)
        {
            SphereCollider sphereCollider = GetComponent<SphereCollider>();
            sphereCollider.center = polyMesh.bounds.center;
            sphereCollider.radius = polyMesh.bounds.extents.magnitude;
        }
        originPosition = transform.position;
        isMoving = true;
    }

    void Update()
    {
        if (isRefused)
        {
            if (!Input.GetMouseButton(0))
            {
                isRefused = false;
                ReleaseDrag();
            }
            return;
        }

        if (!isMoving)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            // Keeps its distance from the camera.
            float depth = cam.WorldToScreenPoint(transform.position).z;
            transform.position = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, depth));
            if (mouseDragHandler != null)
            {
                mouseDragHandler(this);
            }
        }
        else
        {
            isMoving = false;
            if (mouseUpHandler != null)
            {
                mouseUpHandler(this);
            }
        }
    }

    /// <summary>
    /// Sends the piece back to its slot; then the bar takes drags and scrolls again.
    /// </summary>
    public void RestorePosition()
    {
        isMoving = false;
        transform.DOMove(originPosition, restoreTime).OnComplete(ReleaseDrag);
    }

    void ReleaseDrag()
    {
        GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        gameManager.isDrag = false;
        gameManager.isDragStay = false;
        gameManager.uiManager.scrollRect.horizontal = true;
    }
}
