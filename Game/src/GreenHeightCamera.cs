/*
 * Renders the green with a heightmap replacement shader from a camera placed above the hole. Awake
 * disables the camera so it draws only through the explicit RenderWithShader call in Update, not
 * in Unity's normal camera pass. The script also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GreenHeightCamera : MonoBehaviour
{
    enum renderType
    {
        GameView,
        Minimap
    };

    [SerializeField]
    private renderType renderTag;

    public Shader shader;
    private Camera camera;
    public MakeHole _makeHole;
    public Transform _golfBall;
    // Start is called before the first frame update
    void Start()
    {
        camera = GetComponent<Camera>();

        if (null == shader)
            shader = Shader.Find("RBShader/GreenHeightmap");
    }
    void Awake()
    {
        camera = GetComponent<Camera>();

        if (null == shader)
            shader = Shader.Find("RBShader/GreenHeightmap");

        camera.enabled = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (camera == null)
            return;
        if (_golfBall == null)
        {
            // Looks the ball up by the name "GolfBall" and returns, so positioning starts on the
            // next frame.
            _golfBall = GameObject.Find("GolfBall")?.transform;
            return;
        }

        if (_golfBall.GetComponent<Ball>() == null)
            return;

        Vector3 to = _makeHole.transform.position - _golfBall.position;
        to.y = 0;

        // The camera sits 5 units above the hole and looks straight down, with its up vector along
        // the flat ball-to-hole direction, so the direction of play points to the top of the
        // image.
        transform.position = _makeHole.transform.position + new Vector3(0, 5, 0);
        transform.rotation = Quaternion.LookRotation(Vector3.down, to.normalized);

        // An empty replacement tag makes every object render with the shader.
        camera.RenderWithShader(shader, "");
        //카메라 오브젝트를 통해 Shader를 적용시켜 GreenHeightmap을 렌더링.
    }
    //OnPreRender는 시작부터 카메라가 렌더링되기 직전에 호출됨.
    void OnPreRender()
    {

    }
}
