/*
 * Builds a scene's objects by slash-separated path. Make creates any missing object together with
 * its parents, caches it by full path and adds components; root objects start inactive. Each scene
 * method creates the children before the scripts that look them up, then sets those scripts'
 * fields. Build finally hands every root to EngineHost.Activate, so all wiring is in place before
 * the objects become active.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GolfHost
{
    /// <summary>
    /// Builds a scene's objects as Unity would load them: named as the scripts look them up, with the
    /// fields a scene sets, its prefabs registered, then all activated together.
    /// </summary>
    public class Scenes
    {
        /// <summary>
        /// Program accepts only these names, and each needs a matching case in Build.
        /// </summary>
        public static readonly string[] Names = { "DrivingRange", "Driving", "ShortGame", "SensorPhysic" };

        /// <summary>
        /// One camera prefab is made per camera type; two of the tee types share CineCamTee.
        /// </summary>
        static readonly Dictionary<E_CAM_TYPE, Type> CAMERAS = new Dictionary<E_CAM_TYPE, Type>
        {
            { E_CAM_TYPE.E_START_TEE, typeof(CineCamTee) },
            { E_CAM_TYPE.E_BIRD_FOLLOW, typeof(CineCamStandardFollow) },
            { E_CAM_TYPE.E_TOP_FOLLOW, typeof(CineCamTopFollow) },
            { E_CAM_TYPE.E_GAME_TEE, typeof(CineCamTee) },
            { E_CAM_TYPE.E_START_LOOK, typeof(CineCamStartLook) },
            { E_CAM_TYPE.E_START_FIXLOOK, typeof(CineCamStartFixLook) },
            { E_CAM_TYPE.E_HOLE_LOOK, typeof(CineCamHoleLook) },
            { E_CAM_TYPE.E_LOOK_AND_FOLLOW, typeof(CineCamGoodFollow) },
            { E_CAM_TYPE.E_GOODBIRD_FOLLOW, typeof(CineCamTopLook) },
            { E_CAM_TYPE.E_GOODBIRDHIGH_FOLLOW, typeof(CineCamGoodHighFollow) },
        };

        static readonly string[] ANALYSYS_TEXTS = { "Distance", "Carry", "BallSpeed", "Height", "Angle", "Backspin", "Sidespin" };
        /// <summary>
        /// These names match the fields GolfMgr's Btn_Launch looks up under the edit panel.
        /// </summary>
        static readonly string[] EDIT_FIELDS = { "Enter_x", "Enter_y", "Enter_z", "Enter_bSpine", "Enter_sSpine" };
        /// <summary>
        /// Each name becomes a slider and input field under PhysicPanel/PhysicGrid.
        /// </summary>
        static readonly string[] PHYSICS = { "Gravity", "Drag", "Mass", "AngularDrag", "BallFriction", "BallBounce", "GreenFriction",
            "GreenBounce", "RoughFriction", "RoughBounce", "BunkerFriction", "BunkerBounce", "FairwayFriction", "FairwayBounce", "ApronFriction", "ApronBounce" };
        /// <summary>
        /// Covers the text paths UI_DrivingRange looks up, plus the speed, apex, target and average
        /// labels.
        /// </summary>
        static readonly string[] DRIVING_RANGE_TEXTS = { "Analysys/FaceAngle/Value", "Analysys/BallSpeed/Value", "Analysys/Carry/Value",
            "Analysys/Total/Value", "Analysys/ClubType/Club/Title", "Analysys/Spin/BackSpin/Value", "Analysys/Spin/SideSpin/Value",
            "Analysys/ClubSpeed/Value", "Analysys/BallFlight/Value", "Analysys/Launch/Value", "Analysys/Apex/Value", "LandingZone/Distance_Everage/everage_left",
            "LandingZone/Distance_Everage/everage_center", "LandingZone/Distance_Everage/everage_right", "SpeedApex/Speed/Center/BallSpeed",
            "SpeedApex/Speed/Center/Value", "SpeedApex/Apex/Center/BallApex", "SpeedApex/Apex/Center/Value", "TargetOption/Active/Club",
            "TargetOption/Active/Dist", "TargetDistance" };
        static readonly string[] DRIVING_RANGE_MARKS = { "NotReady", "Ready", "Circle", "Analysys/ClubType/Club/Driver", "Analysys/ClubType/Club/Iron",
            "LandingZone/Target", "LandingZone/Past", "ShotResult/Perpect", "ShotResult/Excellent", "ShotResult/Great", "ShotResult/GoodJob",
            "UnitMeter", "UnitYard" };

        /// <summary>
        /// Keyed by full path, so a repeated Make returns the same object and only adds components.
        /// </summary>
        readonly Dictionary<string, GameObject> m_objects = new Dictionary<string, GameObject>();
        readonly List<GameObject> m_roots = new List<GameObject>();

        /// <summary>The object at path, made (with its parents) when missing, with the given components added.</summary>
        public GameObject Make(string path, params Type[] components)
        {
            // For "A/B/C": "C" is created, then Make("A/B") runs recursively, which reaches
            // Make("A"), an inactive root. Each call adds the listed components again, so pass a
            // type only once per path.
            if (!m_objects.TryGetValue(path, out GameObject go))
            {
                int slash = path.LastIndexOf('/');
                // Every object gets a RectTransform so UI paths and world objects are built the
                // same way.
                go = new GameObject(path.Substring(slash + 1), typeof(RectTransform));
                if (slash < 0)
                {
                    go.SetActive(false);
                    m_roots.Add(go);
                }
                else
                {
                    // worldPositionStays is false, so the child keeps its local values under the
                    // parent.
                    go.transform.SetParent(Make(path.Substring(0, slash)).transform, false);
                }
                m_objects[path] = go;
            }
            foreach (Type t in components)
                go.AddComponent(t);
            return go;
        }

        public T Get<T>(string path) where T : Component
        {
            // Creates the path if it is missing; the result is null when that object lacks the
            // component.
            return Make(path).GetComponent<T>();
        }

        void Many(Type t, string root, IEnumerable<string> paths)
        {
            foreach (string p in paths)
                Make(root + "/" + p, t);
        }

        public static Scenes Build(string name)
        {
            // Clears the engine's previous state before a new scene is built.
            EngineHost.Reset();
            var s = new Scenes();
            switch (name)
            {
                case "DrivingRange": s.DrivingRange(); break;
                case "Driving": s.Driving(); break;
                case "ShortGame": s.ShortGame(); break;
                case "SensorPhysic": s.SensorPhysic(); break;
                default: throw new ArgumentException("unknown scene " + name);
            }
            // Activation happens last, after every scene method has set its fields.
            EngineHost.Activate(s.m_roots.ToArray());
            return s;
        }

        // What every game scene has: cameras, effects, the launch monitor link and the ball marker.
        void Common(string ball)
        {
            LaunchMonitor.Start();
            foreach (var cam in CAMERAS)
            {
                // The prefab path uses the enum name, for example "Prefab/Camera/E_START_LOOK".
                EngineHost.NewPrefab("Prefab/Camera/" + cam.Key, typeof(CinemachineVirtualCamera), typeof(CinemachineFramingTransposer),
                    typeof(CinemachineComposer), cam.Value);
            }
            // This is the prefab UI_DrivingRange loads for each landing marker, with its Distance
            // text child.
            var point = EngineHost.NewPrefab("Prefab/UI/LandingPoint", typeof(RectTransform), typeof(Image), typeof(UI_LandingPoint));
            new GameObject("Distance", typeof(RectTransform), typeof(Text)).transform.SetParent(point.transform, false);
            EngineHost.NewPrefab("Prefab/Ball_Tail");
            // The ball's layer is "Ball", which is not a surface name, so ApplyPhysics leaves this
            // collider out of its surface loop.
            Make(ball, typeof(Rigidbody), typeof(SphereCollider)).layer = LayerMask.NameToLayer("Ball");
            Make("Main Camera", typeof(Camera), typeof(CinemachineBrain)).tag = "MainCamera";
            Make("CinemachineManager", typeof(CinemachinManager));
            Make("SensorData", typeof(SensorData));
            var effects = Make("EffectManager", typeof(EffectManager)).GetComponent<EffectManager>();
            effects.m_collision = new[] { EngineHost.NewPrefab("Prefab/Effect/Collision") };
            effects.m_tail = new[] { EngineHost.NewPrefab("Prefab/Effect/Spark") };
            // The marker follows the ball object created just above.
            Make("BallPositon", typeof(FollwPosition)).GetComponent<FollwPosition>().m_target = Make(ball).transform;
        }

        // UImgr's children: the marks, the carry and distance texts and the analysis panel.
        void Ui(string root, Type ui)
        {
            Make(root + "/BtnExit", typeof(Button));
            Many(typeof(TextMeshProUGUI), root, new[] { "Carry", "Distance" });
            Many(typeof(Image), root, new[] { "NotReady", "Ready", "Circle" });
            Many(typeof(Text), root + "/Analysys/Back", ANALYSYS_TEXTS);
            Make(root + "/Analysys", typeof(Animator), typeof(UI_Analysys));
            // The UI script is added last, after all the children it looks up exist.
            Make(root, ui);
        }

        void EditPanel(string path)
        {
            Many(typeof(InputField), path, EDIT_FIELDS);
            Make(path + "/Launch", typeof(Button));
        }

        void DrivingRange()
        {
            // Common creates "GolfBall" first; the next line adds the game components to that same
            // object.
            Common("GolfBall");
            Make("GolfBall", typeof(Ball), typeof(PositionBall), typeof(BallSpin));
            Make("Target").transform.position = new Vector3(0, 0, 150);
            Make("UnitMeter");
            Make("UnitYard");
            // The landing camera sits 150 up and, turned 90° in pitch on the next line, looks
            // straight down over the target area.
            Make("LandingCamera", typeof(Camera)).transform.position = new Vector3(0, 150, 100);
            Get<Camera>("LandingCamera").transform.eulerAngles = new Vector3(90, 0, 0);
            Make("NetWorkManager", typeof(NetWorkManager));

            // This name must match the lookup in UI_DrivingRange.Instance.
            const string ui = "NewNewDrivingUI";
            Make(ui + "/BtnExit", typeof(Button));
            Make(ui + "/Quit", typeof(Button));
            Many(typeof(TextMeshProUGUI), ui, new[] { "Carry", "Distance" });
            Many(typeof(Text), ui, DRIVING_RANGE_TEXTS);
            Many(typeof(Image), ui, DRIVING_RANGE_MARKS);
            Make(ui + "/Analysys", typeof(Animator), typeof(UI_AnalyzerAim));
            Make(ui + "/LandingZone/SideView/CamView/Apax", typeof(Image));
            Make(ui + "/BallFlight/Flight_IMG", typeof(Image));
            Many(typeof(Button), ui + "/TargetOption/Active", new[] { "Btn_Left", "Btn_Reft", "Btn_Ok" });
            Make(ui + "/LandingZone/SideView/CamView", typeof(UI_TrajectoryPoint));
            Make(ui + "/BallFlight", typeof(UI_BallFlight));
            Make(ui + "/SpeedApex", typeof(UI_SpeedApex));
            Make(ui + "/TargetOption", typeof(UI_TargetOption)).GetComponent<UI_TargetOption>().m_Target = Make("Target").transform;
            // The grade images start hidden until a result is shown.
            foreach (string grade in new[] { "Perpect", "Excellent", "Great", "GoodJob" })
                Make(ui + "/ShotResult/" + grade).SetActive(false);
            Make(ui + "/ShotResult", typeof(UI_GradeResult));
            Make(ui + "/TargetLabel", typeof(CanvasOnTarget)).GetComponent<CanvasOnTarget>().m_target = Make("Target").transform;
            // One render texture is shared by the side view and the driving UI.
            var rt = new RenderTexture(512, 512, 0);
            var view = Get<UI_TrajectoryPoint>(ui + "/LandingZone/SideView/CamView");
            view.worldCamera = Get<Camera>("LandingCamera");
            view.renderTexture = rt;
            view.t = Make(ui + "/LandingZone").transform;
            // Its camera, texture and parent fields are set before activation.
            var drivingUi = Make(ui, typeof(UI_DrivingRange)).GetComponent<UI_DrivingRange>();
            drivingUi.worldCamera = view.worldCamera;
            drivingUi.renderTexture = rt;
            drivingUi.t = view.t;
            // SetNewLandingPoint moves earlier markers under this object.
            drivingUi.layer_t = Make(ui + "/LandingZone/Past").transform;

            Make("DrivingRangeMgr/LineShadow", typeof(LineRenderer));
            var mgr = Make("DrivingRangeMgr", typeof(DrivingRangeMgr)).GetComponent<DrivingRangeMgr>();
            mgr.m_PBall = Get<PositionBall>("GolfBall");
            mgr.m_BallSpin = Get<BallSpin>("GolfBall");
            mgr.m_target = Make("Target");
            mgr.m_GoUnit = new[] { Make("UnitMeter"), Make("UnitYard") };
            mgr.m_UIUnit = new[] { Make(ui + "/UnitMeter"), Make(ui + "/UnitYard") };

            // Scene helpers
            var move = Make("TargetMove", typeof(TargetMove)).GetComponent<TargetMove>();
            move.m_TargetFeild = Make("Target");
            move.m_ui = drivingUi;
            move.m_dist = Get<Text>(ui + "/TargetDistance");
            // Adds the distance check to the existing Target object.
            Make("Target", typeof(DistanceCheck)).GetComponent<DistanceCheck>().m_target = Make("GolfBall").transform;
            var ray = Make("DebugRay", typeof(DebugRay)).GetComponent<DebugRay>();
            ray.start = Make("GolfBall").transform;
            ray.end = Make("Target").transform;
            Make("Compass", typeof(TopOfLook)).GetComponent<TopOfLook>().t = Make("Main Camera").transform;
            Make("CameraRig", typeof(RotateCamera));
            Make("Sky", typeof(SkyBoxRotate));
            var sound = Make("Sound", typeof(AudioSource), typeof(SoundManager)).GetComponent<SoundManager>();
            sound.m_audioClip = new[] { new AudioClip { name = "shot" }, new AudioClip { name = "landing" } };
            Make("TestFrame", typeof(TestFrame));
            Make("Display", typeof(DisplayManager));
        }

        void Driving()
        {
            Common("GolfBall");
            Make("GolfBall", typeof(Ball), typeof(PositionBall));
            // The club text is created before Ui adds the DrivingUI script, which looks it up.
            Make("DrivingUI/Club/ClubBack/ClubText", typeof(Text));
            Ui("DrivingUI", typeof(DrivingUI));
            var mgr = Make("DrivingRangeMgr", typeof(DrivingMgr)).GetComponent<DrivingMgr>();
            mgr.m_PBall = Get<PositionBall>("GolfBall");
            mgr.pathcount = Make("DrivingUI/PathCount", typeof(Text)).GetComponent<Text>();
        }

        void ShortGame()
        {
            // The same ball name is used for every lookup in this scene.
            Common("ShorGameball");
            Make("ShorGameball", typeof(ShortGameBall));
            var green = Make("Green", typeof(MeshRenderer), typeof(MeshCollider));
            green.layer = LayerMask.NameToLayer("Green");
            green.tag = "Green";
            Get<MeshRenderer>("Green").sharedMaterial = new Material(Shader.Find("Unlit/HeightShader"));
            Make("Hole/Flag/Pole");
            Make("Hole/Flag", typeof(Flag));
            Make("Hole", typeof(MakeHole)).GetComponent<MakeHole>().green = green;

            const string ui = "ShotGame_UI";
            Many(typeof(Text), ui + "/HoleFlag/Dis_height", new[] { "Distance", "Height" });
            Make(ui + "/Minimap/Map", typeof(RawImage), typeof(MiniMap));
            Ui(ui, typeof(ShortGameUI));
            EditPanel("EditPanel");
            // The edit panel built above is what SetEditButton searches for its Launch button and
            // fields.
            Make("ShortGameMgr", typeof(ShortGameMgr)).GetComponent<ShortGameMgr>().m_edit = Make("EditPanel");

            foreach (string p in PHYSICS)
            {
                Make("PhysicPanel/PhysicGrid/Slider_" + p + "/Text/InputField", typeof(InputField));
                var slider = Make("PhysicPanel/PhysicGrid/Slider_" + p, typeof(Slider)).GetComponent<Slider>();
                // Every physics slider ranges from -20 to 20.
                slider.minValue = -20;
                slider.maxValue = 20;
            }
            Many(typeof(Button), "PhysicPanel", new[] { "Confirm", "Cancle" });
            Make("PhysicPanel", typeof(UI_Physics));

            // Scene helpers
            Make("MinimapCamera/HoleIcon").SetActive(false);
            var minimap = Make("MinimapCamera", typeof(Camera), typeof(CreateMinimap)).GetComponent<CreateMinimap>();
            minimap._hole = Make("Hole");
            minimap._ball = Make("ShorGameball");
            minimap.t_ball = minimap._ball.transform;
            minimap.t_hole = minimap._hole.transform;
            minimap.t_green = green.transform;
            Get<MiniMap>(ui + "/Minimap/Map").miniMapCam = Get<Camera>("MinimapCamera");
            Get<RawImage>(ui + "/Minimap/Map").texture = new RenderTexture(256, 256, 0);
            var height = Make("GreenHeightCamera", typeof(Camera), typeof(GreenHeightCamera)).GetComponent<GreenHeightCamera>();
            height._makeHole = Get<MakeHole>("Hole");
            height._golfBall = Make("ShorGameball").transform;
        }

        /// <summary>
        /// Does not call Common, so this scene has no cameras, effects or launch monitor start.
        /// </summary>
        void SensorPhysic()
        {
            // The ball starts 0.02 above the ground.
            Make("SensorBall", typeof(Rigidbody), typeof(SensorBall)).transform.position = new Vector3(0, 0.02f, 0);
            Make("BallPosition", typeof(FollwPosition)).GetComponent<FollwPosition>().m_target = Make("SensorBall").transform;
            EditPanel("EditPanel");
            var sensor = Make("SensorPhysic", typeof(SensorPhysic)).GetComponent<SensorPhysic>();
            sensor.m_edit = Make("EditPanel");
            sensor.m_tail = Make("Tail");
            Make("DllTest", typeof(DllTest));
        }
    }
}
