/*
 * Switches the view between Cinemachine virtual cameras that are built from prefabs at run time.
 * Awake stores this component as the static instance, finds the golf manager and the brain on the
 * main camera, and creates a "CamFolder" child that holds every spawned camera. Set_CineCam spawns
 * the requested camera with priority 100 and drops the previous one to 0, so the brain moves to
 * the new camera. FirstBound, ApexPoint and StopCamera act on that current camera, so Set_CineCam
 * must have run first. Return_Cam destroys the folder and its cameras, and the next Set_CineCam
 * builds a new folder.
 */
using UnityEngine;
using Cinemachine;
using UnityEngine.EventSystems;
using System.Collections;

public class CinemachinManager : MonoBehaviour
{
    private GameObject BallPosition;
    private Vector3[] m_CamPos;
    private CinemachineVirtualCameraBase m_curCam;
    private CinemachineBrain m_CineBrain;
    private GameObject m_folder;
    private static CinemachinManager m_this;
    private GolfMgr m_golf;
    private Coroutine m_Coroutine;

    /// <summary>
    /// Falls back to a scene lookup when Awake has not stored the instance yet, which needs an
    /// active object named "CinemachineManager" that carries this component.
    /// </summary>
    public static CinemachinManager Instance
    {
        get
        {
            if (m_this == null)
                m_this = GameObject.Find("CinemachineManager").GetComponent<CinemachinManager>();

            return m_this;
        }
    }
    private void Awake()
    {
        m_this = this;
        Init_Cam();
    }

    private void CreateFolder()
    {
        // Unity's null check is also true once Return_Cam has destroyed the folder, so the folder
        // is rebuilt here.
        if (m_folder == null)
        {
            m_folder = new GameObject();
            m_folder.transform.parent = transform;
            m_folder.name = "CamFolder";
        }
    }

    private void Init_Cam()
    {
        BallPosition = GameObject.Find("BallPositon");
        m_golf = FindObjectOfType<GolfMgr>();

        CreateFolder();

        m_CineBrain = Camera.main.GetComponent<CinemachineBrain>();
    }

    public void Return_Cam()
    {
        DestroyImmediate(m_folder);
    }
    public void Set_CineCam(E_CAM_TYPE cam_type, float blend_time = 0f, CinemachineBlendDefinition.Style style = CinemachineBlendDefinition.Style.Cut)
    {
        StopAllCoroutines();
        CreateFolder();

        // The prefab path comes from the enum name, so E_BIRD_FOLLOW loads
        // "Prefab/Camera/E_BIRD_FOLLOW".
        var newcam = Instantiate(Resources.Load("Prefab/Camera/" + cam_type.ToString()) as GameObject)
            .GetComponent<CinemachineVirtualCameraBase>();

        newcam.transform.parent = m_folder.transform;
        newcam.name = cam_type.ToString();
        newcam.Priority = 100;

        if (m_curCam != null)
        {
            m_curCam.Priority = 0;
        }
        var script = newcam.GetComponent<CineCamBase>();

        switch (cam_type)
        {
            case E_CAM_TYPE.E_BIRD_FOLLOW:
                break;
        }
        m_curCam = newcam;
        // With the default blend time of zero, no blend is requested and the priority change alone
        // switches the camera.
        if (blend_time != 0) script.BlendCam(blend_time);
    }

    public void FirstBound()
    {
        m_curCam.GetComponent<CineCamBase>().FirstBound();
    }

    public void ApexPoint()
    {
        m_curCam.GetComponent<CineCamBase>().ApexPoint();
    }
    public void StopCamera()
    {
        m_curCam.LookAt = null;
    }

    IEnumerator StartSmoothValue(float cur_time, CinemachineVirtualCamera cam)
    {
        float time = cur_time;
        var transposer = cam.GetCinemachineComponent<CinemachineFramingTransposer>();
        var composer = cam.GetCinemachineComponent<CinemachineComposer>();

        yield return new WaitForSeconds(0.1f);

        composer.m_TrackedObjectOffset.x = 0;

        transposer.m_TrackedObjectOffset.x = 3;
        transposer.m_TrackedObjectOffset.y = 3;
        transposer.m_TrackedObjectOffset.z = -3;


        while (time > 0)
        {
            yield return null;
            time -= Time.deltaTime;
            transposer.m_XDamping -= 0.3f;
            transposer.m_YDamping -= 0.3f;
            transposer.m_ZDamping -= 0.3f;
        }
    }

}
