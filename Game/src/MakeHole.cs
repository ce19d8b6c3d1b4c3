/*
 * Turns a copy of a cup mesh into a cup that sits in the green and lets the ball drop in. Create
 * runs once: it rebuilds the render and collider components and sorts the vertices into rim and
 * bottom. Update then scales the cup, passes its position to the green's material, snaps it onto
 * the green and sizes the flag. A snap sets _deformation, so LateUpdate reshapes the rim to the
 * surface. A trigger capsule switches the ball between colliding with the green and with the cup's
 * mesh collider, which is enabled only while the ball is inside.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Update and LateUpdate also run in the editor, so the cup snaps and scales while it is being
/// placed.
/// </summary>
[ExecuteInEditMode]
public class MakeHole : MonoBehaviour
{
    public GameObject green;
    public GameObject holeMesh;
    public PhysicMaterial holePhysic;

    public float holeRad = 0.17f;

    /// <summary>
    /// True while a collider stays in the trigger; OnCollisionEnter uses it to choose which of the
    /// green and cup colliders to ignore.
    /// </summary>
    public bool _enableCollision;

    /// <summary>
    /// Indices of source vertices above y = -0.5, the rim that DeformationCollider fits to the
    /// green; the list below holds the rest, the bottom.
    /// </summary>
    List<int> _listZeroVert = new List<int>();
    List<int> _listNonzeroVert = new List<int>();
    /// <summary>
    /// Last position the cup was snapped to; it starts at zero, so the first Update with the cup
    /// away from the origin snaps it.
    /// </summary>
    Vector3 placedPos;
    bool _create;
    /// <summary>
    /// Lowest vertex y of the source mesh, capped at its start value 0; the bottom vertices are set
    /// to it.
    /// </summary>
    float _holeDepth;
    /// <summary>
    /// Undeformed vertices, so each reshaping samples the green under the original x and z.
    /// </summary>
    Vector3[] _sourceVerts;

    ///------------ for deformationCollider
    bool _deformation;

    GameObject _golfBall;

    /// <summary>
    /// Lets the ball roll on every Green-tagged object and on green, and pass through the cup's
    /// mesh collider; a Ball must exist in the scene.
    /// </summary>
    public void holeInit()
    {
        _golfBall = FindObjectOfType<Ball>().gameObject;
        var ballCol = _golfBall.GetComponent<Collider>();
        var greenObjs = GameObject.FindGameObjectsWithTag("Green");
        foreach (GameObject g in greenObjs)
        {
            Physics.IgnoreCollision(ballCol, g.GetComponent<MeshCollider>(), false);
        }
        Physics.IgnoreCollision(ballCol, green.GetComponent<MeshCollider>(), false);
        Physics.IgnoreCollision(ballCol, GetComponent<MeshCollider>(), true);
    }

    void Awake()
    {

    }

    void Start()
    {

    }
    /// <summary>
    /// Each frame a collider is inside the capsule, it passes through the green and hits the cup,
    /// so the ball can fall below the green's surface.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        Physics.IgnoreCollision(other, green.GetComponent<MeshCollider>(), true);//有效
        Physics.IgnoreCollision(other, GetComponent<MeshCollider>(), false);//无效
        _enableCollision = true;
    }
    private void OnTriggerEnter(Collider other)
    {
        Physics.IgnoreCollision(other, green.GetComponent<MeshCollider>(), true);//有效
        Physics.IgnoreCollision(other, GetComponent<MeshCollider>(), false);//无效
        // Wakes the body, so a ball at rest reacts at once to the changed collision pairs.
        other.gameObject.GetComponent<Rigidbody>().WakeUp();
        GetComponent<MeshCollider>().enabled = true;
    }
    /// <summary>
    /// Leaving the capsule puts the ball back on the green and switches the cup collider off.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        Physics.IgnoreCollision(other, green.GetComponent<MeshCollider>(), false);//无效
        Physics.IgnoreCollision(other, GetComponent<MeshCollider>(), true);//有效
        GetComponent<MeshCollider>().enabled = false;

        _enableCollision = false;
    }

    private void OnCollisionEnter(Collision collision)
    {
        Physics.IgnoreCollision(collision.collider, green.GetComponent<MeshCollider>(), _enableCollision);
        Physics.IgnoreCollision(collision.collider, GetComponent<MeshCollider>(), !_enableCollision);
    }




    /// <summary>
    /// Builds a new mesh from the source arrays, so reshaping never touches the source asset, and
    /// keeps the source vertices for later reshaping.
    /// </summary>
    private void deepCopymesh(ref MeshFilter mf, Mesh source)
    {


        mf.mesh = new Mesh();
        Mesh newmesh = new Mesh();
        newmesh.vertices = source.vertices;
        newmesh.normals = source.normals;
        newmesh.uv = source.uv;
        newmesh.triangles = source.triangles;
        newmesh.tangents = source.tangents;
        mf.mesh = newmesh;

        _listZeroVert.Clear();
        _sourceVerts = source.vertices;
    }

    /// <summary>
    /// Returns false while holeMesh is unset, and returns true at once after the first successful
    /// setup.
    /// </summary>
    bool Create()
    {
        if (holeMesh == null)
            return false;
        if (_create)
            return true;
        var _meshFilter = gameObject.GetComponent<MeshFilter>();
        var _meshRender = gameObject.GetComponent<MeshRenderer>();
        var _meshCollider = gameObject.GetComponent<MeshCollider>();
        var _capCollider = gameObject.GetComponent<CapsuleCollider>();
        // The loops remove every duplicate, so exactly one of each component is added below.
        while (_meshFilter != null)
        { DestroyImmediate(_meshFilter); _meshFilter = gameObject.GetComponent<MeshFilter>(); }
        while (_meshRender != null)
        { DestroyImmediate(_meshRender); _meshRender = gameObject.GetComponent<MeshRenderer>(); }
        while (_meshCollider != null)
        { DestroyImmediate(_meshCollider); _meshCollider = gameObject.GetComponent<MeshCollider>(); }
        while (_capCollider != null)
        { DestroyImmediate(_capCollider); _capCollider = gameObject.GetComponent<CapsuleCollider>(); }

        gameObject.AddComponent<MeshFilter>();
        gameObject.AddComponent<MeshRenderer>();
        gameObject.AddComponent<MeshCollider>();
        gameObject.AddComponent<CapsuleCollider>();

        _meshFilter = gameObject.GetComponent<MeshFilter>();
        _meshRender = gameObject.GetComponent<MeshRenderer>();
        _meshCollider = gameObject.GetComponent<MeshCollider>();
        _capCollider = gameObject.GetComponent<CapsuleCollider>();


        deepCopymesh(ref _meshFilter, holeMesh.GetComponent<MeshFilter>().sharedMesh);

        _meshCollider.sharedMesh = _meshFilter.sharedMesh;

        _meshCollider.material = holePhysic;
        _meshRender.material = holeMesh.GetComponent<MeshRenderer>().sharedMaterial;
        // Direction 1 aligns the capsule with local Y; the tall height and lowered center reach
        // down into the cup.
        _capCollider.direction = 1;
        _capCollider.radius = 0.3f;
        _capCollider.height = 4.16f;
        _capCollider.center = new Vector3(0, -0.55f, 0);

        _capCollider.isTrigger = true;


        int count = _meshFilter.sharedMesh.vertices.Length;
        var vertsArray = _meshFilter.sharedMesh.vertices;
        for (int i = 0; i < count; i++)
        {
            // The -0.5 split is in the source mesh's local units: vertices above it follow the
            // green, the rest stay at the bottom.
            if (vertsArray[i].y > -0.5f)
            {
                _listZeroVert.Add(i);
            }
            else
            {
                _listNonzeroVert.Add(i);
            }
            _holeDepth = Mathf.Min(vertsArray[i].y, _holeDepth);
        }


        _create = true;
        return true;
    }

    void Update()
    {
        if (!Create())
            return;




        var capCollider = gameObject.GetComponent<CapsuleCollider>();
        // Fallback ball radius used before holeInit runs; after that, slightly less than the ball
        // collider's radius.
        float ballRadius = 0.022f;
        if (_golfBall != null)
        {
            ballRadius = _golfBall.GetComponent<SphereCollider>().radius - 0.002f;
        }
        if (capCollider != null)
        {
            // The capsule radius is scaled by holeRad, so its world radius is 0.518 × holeRad −
            // ballRadius; with 0.17 and 0.022 that is 0.088 − 0.022 = 0.066.
            capCollider.radius = 0.518f - ballRadius / holeRad;
        }
        transform.localScale = new Vector3(holeRad, 0.15f, holeRad);
        ///------更新green的材质
        Vector3 pos = transform.position;
        // Packs the world position with half of holeRad, which is 0.085 for the default 0.17.
        green.GetComponent<MeshRenderer>().sharedMaterial.SetVector("_HolePos", new Vector4(pos.x, pos.y, pos.z, holeRad * 0.5f));

        ///-------检测孔是否重叠,更新位置
        Vector3 checkPos = placedPos - transform.position;
        // Only horizontal movement counts, so the height change from snapping does not trigger
        // another snap.
        checkPos.y = 0;
        if (checkPos.magnitude>0.001f)
        {
            // Casts straight down from 120 units above and moves to the first listed Green-layer
            // hit other than the cup; RaycastAll does not sort its hits. The return skips the flag
            // until the next frame.
            RaycastHit[] hits = Physics.RaycastAll(transform.position + new Vector3(0, 120f, 0), Vector3.down);
            foreach (RaycastHit hit in hits)
            {
                if (hit.transform.gameObject == gameObject) continue;
                if (hit.transform.gameObject.layer != LayerMask.NameToLayer("Green")) continue;
                transform.position = hit.point;
                placedPos = transform.position;
                _deformation = true;
                return;
            }
        }

        ///-------------------更新旗子
        var flag = transform.Find("Flag");
        // Cancels the parent's scale: 0.15 × 6.6666666 ≈ 1 in y, and holeRad × 1/holeRad = 1 in x
        // and z.
        float flagScale = 6.6666666f;
        float flagScaleh = 1.0f / holeRad;
        flag.localScale = new Vector3(flagScaleh, flagScale, flagScaleh);

    }

    /// <summary>
    /// Reshapes after Update has moved the cup, so the rays start from the new position.
    /// </summary>
    private void LateUpdate()
    {
        if (_deformation)
        {
            DeformationCollider();
            _deformation = false;
        }
    }

    void OnMouseUp()
    {

        DeformationCollider();


    }

    /// <summary>
    /// Fits the rim vertices to the surface beneath them, sets the bottom vertices to _holeDepth,
    /// and writes the result to the mesh and the collider.
    /// </summary>
    void DeformationCollider()
    {
        MeshCollider meshCollider = gameObject.GetComponent<MeshCollider>();
        Mesh mesh = gameObject.GetComponent<MeshFilter>().sharedMesh;

        var vertsArray = mesh.vertices;
        for (int i = 0; i < _listZeroVert.Count; ++i)
        {
            int index = _listZeroVert[i];
            var source = _sourceVerts[index];
            vertsArray[index].y = 0;
            // The ray starts 15 units above the vertex's original world position and runs down to 1
            // unit below it. The nearest hit that is not the cup sets the local height, and with no
            // hit the height stays at 0.
            RaycastHit[] hits = Physics.RaycastAll(transform.localToWorldMatrix.MultiplyPoint(source) + new Vector3(0, 15f, 0), Vector3.down, 16f);
            var minDistance = 1e8f;
            for (int j = 0; j < hits.Length; j++)
            {
                if (hits[j].transform.gameObject == gameObject) continue; //不可以被自己检测到
                if (hits[j].distance > minDistance) continue;
                minDistance = hits[j].distance;
                vertsArray[index].y = transform.worldToLocalMatrix.MultiplyPoint(hits[j].point).y;
            }
        }

        for (int i = 0; i < _listNonzeroVert.Count; ++i)
        {
            int index = _listNonzeroVert[i];
            vertsArray[index].y = _holeDepth;

        }

        mesh.vertices = vertsArray;
        // Assigning the mesh again rebuilds the collider from the reshaped vertices.
        meshCollider.sharedMesh = null;
        meshCollider.sharedMesh = mesh;
        // The collider stays off until a ball enters the trigger.
        meshCollider.enabled = false;

    }



}
