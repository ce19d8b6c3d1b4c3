/*
 * Drives a camera for the minimap that points straight down between the ball and the green and
 * passes positions to a height-shading material. Each LateUpdate it aims the camera and searches
 * the scene for a material whose shader is "Unlit/HeightShader". It then sends that material the
 * ball position, the hole position, the camera's orthographic size and a gradation level. The
 * ball's height is only sampled while the ball is at rest.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreateMinimap : MonoBehaviour
{
    public GameObject _hole;
    public GameObject _ball;

    public GameObject _minimaps;

    /// <summary>
    /// The ball's height from the last frame it was not moving. It is sent in place of the live
    /// height, so during flight the shading keeps using the height the ball started from.
    /// </summary>
    float _ballSrcHeight;

    Material _heightmap;
    bool _searched;
    GameObject _icon;

    public Shader _heightShader;
    public float _heightGradationLevel = 1;
    public Transform t_ball;
    public Transform t_hole;
    public Transform t_green;
    void Awake()
    {
        GetComponent<Camera>().enabled = true;
    }
    // Start is called before the first frame update
    void Start()
    {
        _heightShader = Shader.Find("Unlit/HeightShader");
    }

    /// <summary>
    /// Searches depth-first, checking children before the object's own renderer. Any match is
    /// stored in the _heightmap field, and the field is what is returned, so once a match has been
    /// found every later call returns non-null, even for a branch that holds no matching material.
    /// If one renderer has several matches, the last one wins.
    /// </summary>
    Material findGrassMaterial(GameObject go, string materialName)
    {
        int childcount = go.transform.childCount;

        for (int i = 0; i < childcount; i++)
        {
            Material mat = findGrassMaterial(go.transform.GetChild(i).gameObject, materialName);
            if (mat != null)
                return mat;
        }

        MeshRenderer mr= go.GetComponent<MeshRenderer>();
        if (mr == null)
            return null;
        Material[] ms = mr.sharedMaterials;

        for (int i = 0; i < ms.Length; i++)
        {
            if (ms[i] == null)
                continue;
            if (ms[i].shader == null)
                continue;
            if (ms[i].shader.name == materialName)
            {
                _heightmap = ms[i];
            }
        }

        return _heightmap;
    }

    void LateUpdate()
    {
        if (_hole == null)
            return;
        if (_ball == null)
            return;

        if (_icon == null)
        {
            _icon = transform.Find("HoleIcon").gameObject;
            _icon.SetActive(true);
        }

        Vector3 to = _hole.transform.position - _ball.transform.position;
        //홀의 높낮이에대한 오류를 해결하기위해 Vector의 y값을 0
        to.y = 0;

        var camera = GetComponent<Camera>();

        Ball b = _ball.GetComponent<Ball>();
        if (b == null)
            return;
        if (!b.IsMove)
        {
            _ballSrcHeight = _ball.transform.position.y;
        }

        // LookAt uses the ball's forward as the up hint, and the pitch is then forced to 90° so
        // the camera faces straight down. The yaw keeps the ball's facing direction at the top of
        // the view.
        transform.LookAt(t_green, t_ball.forward);
        Vector3 euler = transform.localEulerAngles;
        transform.localEulerAngles = new Vector3(90, euler.y, euler.z);

        // Every root object in the active scene is searched again on every frame.
        GameObject[] rootobjs = SceneManager.GetActiveScene().GetRootGameObjects();
        
        for (int i = 0; i < rootobjs.Length; i++)
        {
            findGrassMaterial(rootobjs[i], "Unlit/HeightShader");
        }

        _searched = true;
        if (_heightmap == null)
            return;

        // The ball's x and z are live, while y is the stored rest height.
        Vector3 ballpos = _ball.transform.position;
        ballpos.y = _ballSrcHeight;
        _heightmap.SetVector("_ballPos", ballpos);
        {
            _heightmap.SetVector("_holePos", _hole.transform.position);
            _heightmap.SetFloat("_viewScl", camera.orthographicSize);
            _heightmap.SetFloat("_heightGradationLevel", _heightGradationLevel);
        }
    }

    void OnPostRender()
    {
    }
}
