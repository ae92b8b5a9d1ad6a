using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The model being painted. One triangle of its mesh is one face, face i is numbered i + 1 and
/// carries its own colour in its vertex colours. Faces are painted by changing the mesh's vertex
/// colours; pieces are built from single faces.
/// </summary>
public class PolyDataModel : MonoBehaviour
{
    public static Action finishPlaceHandler;

    // Drawing with this colour gives a face its own colour from the mesh.
    public static Color correctColor = new Color(1f, 1f, 1f, 1f);

    // A face offered in the bar. Its alpha tells it from correctColor.
    public static Color whiteColor = new Color(1f, 1f, 1f, 0.99f);

    // A face not painted and not offered.
    static Color blankColor = new Color(0.78f, 0.78f, 0.8f, 1f);

    static Color hilightColor = new Color(1f, 0.92f, 0.55f, 1f);

    static Color numberColor = new Color(0.25f, 0.25f, 0.25f, 1f);

    // A piece is over its face when their screen points are closer than this part of the screen width.
    const float overlapTolerance = 0.08f;

    const float fadeTime = 0.3f;

    // How far a number decal stands out of its face, in model units.
    const float decalOffset = 0.05f;

    const string numberDecalName = "Number";

    [HideInInspector]
    public int totalFaceCount;

    [HideInInspector]
    public int remainFaceCount;

    Transform model;
    Mesh mesh;
    Vector3[] vertices;
    int[] triangles;
    Color[] faceColors;
    Color[] colors;

    int hilightFace = -1;
    Color hilightSaved;

    /// <summary>
    /// Reads the model's mesh and shows every face blank.
    /// </summary>
    public void Reset(GameObject mainGameObject)
    {
        StopAllCoroutines();

        model = mainGameObject.transform;
        mesh = mainGameObject.GetComponent<MeshFilter>().mesh;
        vertices = mesh.vertices;
        triangles = mesh.triangles;
        totalFaceCount = triangles.Length / 3;
        remainFaceCount = totalFaceCount;

        Color[] meshColors = mesh.colors;
        faceColors = new Color[totalFaceCount];
        for (int i = 0; i < totalFaceCount; i++)
        {
            faceColors[i] = meshColors[triangles[i * 3]];
        }

        colors = new Color[vertices.Length];
        for (int i = 0; i < totalFaceCount; i++)
        {
            SetFaceColor(i, blankColor);
        }
        hilightFace = -1;
        ApplyColors();
    }

    /// <summary>
    /// Paints the saved faces in their colours; the rest of the model stays blank.
    /// </summary>
    public void RestorePaint(int startId, List<int> painted)
    {
        HashSet<int> faces = new HashSet<int>();
        foreach (int face in painted)
        {
            if (face >= 0 && face < totalFaceCount)
            {
                SetFaceColor(face, faceColors[face]);
                faces.Add(face);
            }
        }
        remainFaceCount = totalFaceCount - faces.Count;
        ApplyColors();
    }

    /// <summary>
    /// A piece for the bar: the face as seen from the main camera, in its colour, on layer 10 with
    /// a collider. Null past the last face.
    /// </summary>
    public GameObject ExtractPolyObjectFromFaceId(int faceId)
    {
        if (faceId < 0 || faceId >= totalFaceCount)
        {
            return null;
        }

        // The mesh is built in the camera's frame, so the piece turned like the camera shows the
        // face as it is seen now.
        Quaternion frame = Camera.main.transform.rotation;
        GameObject polyObject = FaceObject("Poly" + faceId, faceId, frame, false);
        polyObject.layer = 10;
        polyObject.transform.position = GetPolygonPosition(model, faceId);
        polyObject.transform.rotation = frame;

        Bounds bounds = polyObject.GetComponent<MeshFilter>().mesh.bounds;
        SphereCollider sphereCollider = polyObject.AddComponent<SphereCollider>();
        sphereCollider.center = bounds.center;
        sphereCollider.radius = bounds.extents.magnitude;
        return polyObject;
    }

    /// <summary>
    /// Rebuilds a piece's mesh from its face: as seen from the main camera, or, with worldSpace,
    /// turned as the face lies in the world. Returns whether the shape changed.
    /// </summary>
    public bool CloneFaceToMesh(int faceId, Mesh polyMesh, bool worldSpace = false)
    {
        Quaternion frame = worldSpace ? Quaternion.identity : Camera.main.transform.rotation;
        return SetFaceMesh(faceId, polyMesh, frame, worldSpace);
    }

    /// <summary>
    /// Whether the dragged piece lies over its own face on screen, the face turned to the camera.
    /// In AR the piece is seen by pieceCamera and the model by modelCamera.
    /// </summary>
    public bool IsFaceOverlapped(MovePolygon piece, Camera pieceCamera = null, Camera modelCamera = null)
    {
        if (pieceCamera == null)
        {
            pieceCamera = Camera.main;
        }
        if (modelCamera == null)
        {
            modelCamera = Camera.main;
        }

        Vector3 center;
        Vector3 normal;
        GetFaceCenterNormal(piece.faceIndex, out center, out normal);
        Vector3 viewDirection = modelCamera.transform.rotation * Vector3.forward;
        if (Vector3.Dot(normal, viewDirection) >= 0f)
        {
            return false;
        }

        Vector3 faceScreen = modelCamera.WorldToScreenPoint(center);
        Vector3 pieceScreen = pieceCamera.WorldToScreenPoint(piece.transform.position);
        Vector2 offset = new Vector2(faceScreen.x - pieceScreen.x, faceScreen.y - pieceScreen.y);
        return offset.magnitude < Screen.width * overlapTolerance;
    }

    public void HilightFace(int faceId)
    {
        if (faceId == hilightFace)
        {
            return;
        }
        ClearHilight();
        hilightFace = faceId;
        hilightSaved = colors[triangles[faceId * 3]];
        SetFaceColor(faceId, hilightColor);
        ApplyColors();
    }

    public void ClearHilight()
    {
        if (hilightFace < 0)
        {
            return;
        }
        SetFaceColor(hilightFace, hilightSaved);
        hilightFace = -1;
        ApplyColors();
    }

    /// <summary>
    /// Takes the piece out of the bar at once and moves it onto its face; there the face is
    /// painted in its colour and the piece removed.
    /// </summary>
    public void PlacePolygonOnModel(GameObject piece, int faceId, float time)
    {
        Transform placeModel = model;
        piece.transform.SetParent(placeModel);
        Destroy(piece.GetComponent<SphereCollider>());

        Vector3 center;
        Vector3 normal;
        GetFaceCenterNormal(faceId, out center, out normal);

        Sequence sequence = DOTween.Sequence();
        sequence.Append(piece.transform.DOMove(center, time));
        // Under the model a local scale of one gives the piece the size of its face.
        sequence.Join(piece.transform.DOScale(Vector3.one, time));
        sequence.OnComplete(() =>
        {
            DrawFace(faceId, correctColor, true);
            RemoveNumberDecal(placeModel, faceId);
            remainFaceCount--;
            Destroy(piece);
            if (finishPlaceHandler != null)
            {
                finishPlaceHandler();
            }
        });
    }

    /// <summary>
    /// Paints one face; correctColor gives it its own colour. apply writes the mesh at once.
    /// </summary>
    public void DrawFace(int faceId, Color color, bool apply)
    {
        SetFaceColor(faceId, FaceTargetColor(faceId, color));
        if (apply)
        {
            ApplyColors();
        }
    }

    /// <summary>
    /// After the delay, fades faces from..to-1 to the colour, putting their numbers on them first
    /// when withNumber.
    /// </summary>
    public void FadeInFaceEffect(int from, int to, float delay, Color color, bool withNumber)
    {
        StartCoroutine(FadeInRoutine(from, to, delay, color, withNumber));
    }

    IEnumerator FadeInRoutine(int from, int to, float delay, Color color, bool withNumber)
    {
        yield return new WaitForSeconds(delay);

        if (to > totalFaceCount)
        {
            to = totalFaceCount;
        }
        if (withNumber)
        {
            for (int i = from; i < to; i++)
            {
                AddNumberDecal(i);
            }
        }

        Color[] startColors = new Color[to - from];
        for (int i = from; i < to; i++)
        {
            startColors[i - from] = colors[triangles[i * 3]];
        }
        for (float t = 0f; t < fadeTime; t += Time.deltaTime)
        {
            for (int i = from; i < to; i++)
            {
                SetFaceColor(i, Color.Lerp(startColors[i - from], FaceTargetColor(i, color), t / fadeTime));
            }
            ApplyColors();
            yield return null;
        }
        for (int i = from; i < to; i++)
        {
            DrawFace(i, color, false);
        }
        ApplyColors();
    }

    public void RemoveNumberDecal(Transform model, int faceId)
    {
        Transform decal = model.Find(numberDecalName + faceId);
        if (decal != null)
        {
            Destroy(decal.gameObject);
        }
    }

    /// <summary>
    /// The face's centre and outward normal in world space.
    /// </summary>
    public void GetFaceCenterNormal(int faceId, out Vector3 center, out Vector3 normal)
    {
        center = model.TransformPoint(LocalCenter(faceId));
        normal = model.rotation * LocalNormal(faceId);
    }

    /// <summary>
    /// The world position of the face's centre on the given model.
    /// </summary>
    public Vector3 GetPolygonPosition(Transform model, int faceId)
    {
        return model.TransformPoint(LocalCenter(faceId));
    }

    /// <summary>
    /// A copy of the face in its colour for the fly-in effect: in world size, turned as the face
    /// lies, placed at its centre.
    /// </summary>
    public GameObject ExtractEffectPolyObjectFromFaceId(int faceId, out Vector3 center, out Vector3 normal)
    {
        GetFaceCenterNormal(faceId, out center, out normal);

        GameObject polyObject = FaceObject("Effect" + faceId, faceId, Quaternion.identity, true);
        polyObject.transform.position = center;
        return polyObject;
    }

    public void ShowCompleteModel()
    {
        for (int i = 0; i < totalFaceCount; i++)
        {
            SetFaceColor(i, faceColors[i]);
        }
        ApplyColors();
    }

    /// <summary>
    /// Hides every face, so the fly-in effect can build the model again.
    /// </summary>
    public void ClearModelColor()
    {
        hilightFace = -1;
        for (int i = 0; i < totalFaceCount; i++)
        {
            SetFaceColor(i, Color.clear);
        }
        ApplyColors();
    }

    void AddNumberDecal(int faceId)
    {
        string decalName = numberDecalName + faceId;
        if (model.Find(decalName) != null)
        {
            return;
        }
        Vector3 normal = LocalNormal(faceId);
        GameObject decal = new GameObject(decalName);
        decal.transform.SetParent(model, false);
        decal.transform.localPosition = LocalCenter(faceId) + normal * decalOffset;
        // A text mesh reads from its back: it looks into the face.
        decal.transform.localRotation = Quaternion.LookRotation(-normal);
        TextMesh textMesh = decal.AddComponent<TextMesh>();
        textMesh.text = (faceId + 1).ToString();
        textMesh.color = numberColor;
    }

    // A new object showing the face (see SetFaceMesh) with a copy of the model's material in the
    // face's colour.
    GameObject FaceObject(string name, int faceId, Quaternion frame, bool worldSize)
    {
        GameObject polyObject = new GameObject(name);
        Mesh polyMesh = new Mesh();
        SetFaceMesh(faceId, polyMesh, frame, worldSize);
        polyObject.AddComponent<MeshFilter>().mesh = polyMesh;
        Material material = new Material(model.GetComponent<Renderer>().sharedMaterial);
        material.color = faceColors[faceId];
        polyObject.AddComponent<MeshRenderer>().material = material;
        return polyObject;
    }

    Color FaceTargetColor(int faceId, Color color)
    {
        return color == correctColor ? faceColors[faceId] : color;
    }

    void SetFaceColor(int faceId, Color color)
    {
        for (int k = 0; k < 3; k++)
        {
            colors[triangles[faceId * 3 + k]] = color;
        }
    }

    void ApplyColors()
    {
        mesh.colors = colors;
    }

    Vector3 LocalCenter(int faceId)
    {
        Vector3 a = vertices[triangles[faceId * 3]];
        Vector3 b = vertices[triangles[faceId * 3 + 1]];
        Vector3 c = vertices[triangles[faceId * 3 + 2]];
        return (a + b + c) / 3f;
    }

    // Faces wind clockwise seen from outside, as Unity draws front faces.
    Vector3 LocalNormal(int faceId)
    {
        Vector3 a = vertices[triangles[faceId * 3]];
        Vector3 b = vertices[triangles[faceId * 3 + 1]];
        Vector3 c = vertices[triangles[faceId * 3 + 2]];
        return Vector3.Cross(b - a, c - a).normalized;
    }

    /// <summary>
    /// Writes the face, centred on its own centre, into a one-triangle mesh seen from the given
    /// frame: in model units, or in world units with worldSize. Returns whether the shape changed.
    /// </summary>
    bool SetFaceMesh(int faceId, Mesh polyMesh, Quaternion frame, bool worldSize)
    {
        Vector3 center = LocalCenter(faceId);
        Quaternion toFrame = Quaternion.Inverse(frame);
        Vector3[] oldVertices = polyMesh.vertices;
        bool changed = oldVertices == null || oldVertices.Length != 3;

        Vector3[] faceVertices = new Vector3[3];
        for (int k = 0; k < 3; k++)
        {
            Vector3 v = vertices[triangles[faceId * 3 + k]];
            Vector3 offset = worldSize ? model.TransformPoint(v) - model.TransformPoint(center) : model.rotation * (v - center);
            faceVertices[k] = toFrame * offset;
            if (!changed && (faceVertices[k] - oldVertices[k]).sqrMagnitude > 1e-8f)
            {
                changed = true;
            }
        }

        Color faceColor = faceColors[faceId];
        polyMesh.vertices = faceVertices;
        polyMesh.triangles = new int[] { 0, 1, 2 };
        polyMesh.colors = new Color[] { faceColor, faceColor, faceColor };
        polyMesh.RecalculateBounds();
        return changed;
    }
}
