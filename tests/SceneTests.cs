/*
 * End-to-end tests that build a scene with Scenes.Build and drive it through EngineHost frames.
 * Input comes from Program.Execute commands, a TCP client on local port 5130, or direct calls on
 * the managers. Results are read from the rendered screen lines. Load, Shown and RunUntil bundle
 * these steps; RunUntil steps 20 ms frames until a condition holds or a time budget runs out.
 * Dispose resets EngineHost so the next test starts empty, and most tests end by asserting that no
 * exception was recorded during frames.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using GolfHost;
using NetworkManager.Resource;
using SharedIPC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The game's jobs run end to end: scenes built as the example builds them, frames run without waiting.
    public class SceneTests : IDisposable
    {
        /// <summary>
        /// Messages are sent as the network would send them, with every value as a string. Each
        /// test replaces the text SPEED in BALL with the ball speed it wants.
        /// </summary>
        const string UI = "NewNewDrivingUI";
        const string CLUB = "{\"Type\":\"SetClubData\",\"ClubData\":{\"ClubAngleFace\":\"1.5\",\"ClubAnglePath\":\"0\",\"ClubHeadSpeed\":\"40\",\"ClubHeadSpeedMPH\":\"89\"}}";
        const string BALL = "{\"Type\":\"SetBallData\",\"BallData\":{\"BackSpin\":\"3000\",\"SideSpin\":\"-200\",\"RifleSpin\":\"0\",\"BallSpeed\":\"SPEED\",\"BallSpeedMPH\":\"134\",\"LaunchAngle\":\"12\",\"LaunchDirection\":\"1.5\",\"ShotType\":\"1\",\"SpeedUnit\":\"m/s\"}}";

        Scenes m_scene;

        public SceneTests()
        {
            // Tests parse displayed numbers with double.Parse and compare strings such as "60.0",
            // so formatting must not depend on the machine's culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            EngineHost.Reset();
        }

        void Load(string scene)
        {
            // Running 0.1 s of frames after building lets the scene's first updates happen before
            // a test reads it.
            m_scene = Scenes.Build(scene);
            EngineHost.Run(0.1f);
        }

        static string Shown(string path)
        {
            // Screen lines look like "path: text". This returns the text after that prefix, or
            // null when nothing is shown for the path. Tests use null to check that an element is
            // hidden.
            return Program.Screen().Where(l => l.StartsWith(path + ": ")).Select(l => l.Substring(path.Length + 2)).FirstOrDefault();
        }

        /// <summary>
        /// Checks done before every 20 ms frame, so a 30 s budget allows up to 1500 frames. With
        /// network set, each frame also sleeps 5 ms of real time so socket messages can arrive. The
        /// final assert fails the test if the budget ran out.
        /// </summary>
        static void RunUntil(Func<bool> done, float seconds, bool network = false)
        {
            for (float t = 0; t < seconds && !done(); t += 0.02f)
            {
                if (network) Thread.Sleep(5);
                EngineHost.Frame(0.02f);
            }
            Assert.True(done());
        }

        static void Send(StreamWriter w, string line)
        {
            w.Write(line + "\n");
            // The 50 ms pause gives the server time to read the line before the test runs frames.
            Thread.Sleep(50);
        }

        /// <summary>
        /// The Driving scene gives a DrivingMgr the same object name.
        /// </summary>
        DrivingRangeMgr Range => m_scene.Get<DrivingRangeMgr>("DrivingRangeMgr");

        // Launches a shot on the driving range as the network does and runs until the range is ready again.
        void RangeShot(double direction, double angle, double speed)
        {
            // Club 1, m/s units, 3000 rpm back spin and no side spin. The status must be LAUNCH
            // right after the call and return to STANDBY within 30 s.
            Range.Launch_ball(new double[] { direction, angle, speed, 0, 3000, 0 }, 1, E_UNIT_TYPES.MeterPerSecond);
            Assert.Equal(ENUM_GAMESTATUS.LAUNCH, Range.GetGameStatus());
            RunUntil(() => Range.GetGameStatus() == ENUM_GAMESTATUS.STANDBY, 30);
        }

        [Fact]
        public void DrivingRangeTakesShotsOverTheNetwork()
        {
            Load("DrivingRange");
            using (var client = new TcpClient("127.0.0.1", 5130))
            {
                var w = new StreamWriter(client.GetStream()) { AutoFlush = true };
                // An unparsable line goes first. The club message after it must still be shown and
                // no exception may be recorded, so bad JSON must not end the connection.
                Send(w, "this is not json");
                Send(w, CLUB);
                // Club data alone fills the analysis panel: head speed 40 in m/s with one decimal
                // and face angle "1.5˚".
                RunUntil(() => Shown(UI + "/Analysys/ClubSpeed/Value") == "40.0<size=16> m/s</size>", 5, true);
                Assert.Equal("1.5˚", Shown(UI + "/Analysys/FaceAngle/Value"));

                // A ball speed of 0 leaves the range in STANDBY, like the zero-speed row of
                // FlightModelRefusesOutOfRangeInput.
                Send(w, BALL.Replace("SPEED", "0"));
                EngineHost.Run(0.2f);
                Assert.Equal(ENUM_GAMESTATUS.STANDBY, Range.GetGameStatus());

                // The same shot is sent twice. Each shot adds one UI_LandingPoint, so the count
                // equals the shot number, and both count as centre shots (100.0%).
                for (int shot = 1; shot <= 2; shot++)
                {
                    Send(w, BALL.Replace("SPEED", "60"));
                    RunUntil(() => Range.GetGameStatus() == ENUM_GAMESTATUS.LAUNCH, 5, true);
                    Assert.Equal("60.0<size=16> m/s</size>", Shown(UI + "/Analysys/BallSpeed/Value"));
                    Assert.Equal("12.0˚", Shown(UI + "/Analysys/Launch/Value"));
                    Assert.Equal("3,000<size=16> rpm</size>", Shown(UI + "/Analysys/Spin/BackSpin/Value"));
                    Assert.Equal("-200<size=16> rpm</size>", Shown(UI + "/Analysys/Spin/SideSpin/Value"));
                    RunUntil(() => Range.GetGameStatus() == ENUM_GAMESTATUS.STANDBY, 30);
                    // Carry and total are the text before the first '<' of the size tag, parsed as
                    // invariant doubles.
                    double carry = double.Parse(Shown(UI + "/Analysys/Carry/Value").Split('<')[0]);
                    double total = double.Parse(Shown(UI + "/Analysys/Total/Value").Split('<')[0]);
                    Assert.InRange(carry, 150, 250);
                    Assert.True(total > carry);
                    Assert.StartsWith("2", Shown(UI + "/Analysys/Apex/Value"));
                    Assert.Equal("100.0%", Shown(UI + "/LandingZone/Distance_Everage/everage_center"));
                    Assert.Equal(shot, m_scene.Make(UI + "/LandingZone").GetComponentsInChildren<UI_LandingPoint>().Length);
                }
            }
            Thread.Sleep(100); // the server sees the client close before the scene ends
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void DrivingRangeFollowsTheLaunchMonitor()
        {
            Load("DrivingRange");

            // Like writing SWING_READY in ReadyMarksFollowTheSwingStatusWhileWaiting, "ready"
            // shows the Ready image and hides NotReady.
            Program.Execute("ready");
            EngineHost.Run(0.1f);
            Assert.Equal("(image)", Shown(UI + "/Ready"));
            Assert.Null(Shown(UI + "/NotReady"));
            Program.Execute("club 3");
            EngineHost.Run(0.1f);
            Assert.Equal("7wood", Shown(UI + "/Analysys/ClubType/Club/Title"));

            // The target panel, opened by the club change, moves the target from TargetMove's 50 m to 60 m.
            Assert.Equal(50, m_scene.Make("Target").transform.position.z);
            // Btn_Left leaves the distance at 50.0m. Two Btn_Reft clicks raise it to 60.0m, 5 m
            // per click, and move the Target object with it. Btn_Ok then closes the panel.
            Program.Execute("click " + UI + "/TargetOption/Active/Btn_Left");
            Assert.Equal("50.0m", Shown(UI + "/TargetOption/Active/Dist"));
            Program.Execute("click " + UI + "/TargetOption/Active/Btn_Reft");
            Program.Execute("click " + UI + "/TargetOption/Active/Btn_Reft");
            Assert.Equal("60.0m", Shown(UI + "/TargetOption/Active/Dist"));
            Assert.Equal(60, m_scene.Make("Target").transform.position.z);
            Program.Execute("click " + UI + "/TargetOption/Active/Btn_Ok");
            Assert.Null(Shown(UI + "/TargetOption/Active/Dist"));

            // The first three fields show up as ball speed 25 m/s, a 30° launch and face angle
            // -2.0˚; 3000 and 0 follow.
            Program.Execute("shot 25 30 -2 3000 0");
            EngineHost.Run(0.1f);
            Assert.Equal(ENUM_GAMESTATUS.LAUNCH, Range.GetGameStatus());
            // After the shot the scene writes SWING_UPDATE_DONE to shared memory and adds a
            // Spark(Clone) child to the ball. That child is gone again once the range is back in
            // STANDBY.
            Assert.Equal((int)ENUM_SWING_STATUS.SWING_UPDATE_DONE, SharedMemory.ReadSwingStatus());
            Assert.Equal("25.0<size=16> m/s</size>", Shown(UI + "/Analysys/BallSpeed/Value"));
            Assert.Equal("-2.0˚", Shown(UI + "/Analysys/FaceAngle/Value"));
            Assert.Equal("Spark(Clone)", m_scene.Make("GolfBall").transform.GetChild(0).name);
            RunUntil(() => Range.GetGameStatus() == ENUM_GAMESTATUS.STANDBY, 30);
            EngineHost.Run(0.05f);
            Assert.Equal("(image)", Shown(UI + "/NotReady"));
            Assert.Equal(0, m_scene.Make("GolfBall").transform.childCount);
            // The range reaches the target set to 60 m above, and the Perpect grade shows.
            Assert.True(m_scene.Make(UI + "/ShotResult/Perpect").activeSelf);
            UI_DrivingRange.Instance.ShowBallFlight(E_FLIGHT.DRAW);
            // The shown value is compared with SensorData's ball flight, not with the DRAW passed
            // in.
            Assert.Equal(SensorData.Instance.GetBallFlight().ToString(), Shown(UI + "/Analysys/BallFlight/Value"));

            // "exit" must make EngineHost report that the application quit.
            Program.Execute("exit");
            EngineHost.Run(0.1f);
            Assert.True(EngineHost.HasQuit);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void DrivingReplaysTheLaunchMonitorsPositions()
        {
            Load("Driving");
            var mgr = m_scene.Get<DrivingMgr>("DrivingRangeMgr");

            Program.Execute("shot 50 15 0 3500 0");
            // After one second of frames the ball is more than 20 m down the z axis.
            EngineHost.Run(1);
            Assert.Equal(ENUM_GAMESTATUS.LAUNCH, mgr.GetGameStatus());
            Assert.True(m_scene.Make("GolfBall").transform.position.z > 20);
            Assert.Equal("50.0m/s", Shown("DrivingUI/Analysys/Back/BallSpeed"));
            Assert.StartsWith("Distance: ", "Distance: " + Shown("DrivingUI/Distance"));
            RunUntil(() => mgr.GetGameStatus() == ENUM_GAMESTATUS.STANDBY, 30);
            // The distance text ends in "m", which is trimmed before parsing; a 50 m/s shot at 15°
            // must land between 120 and 220.
            Assert.InRange(double.Parse(Shown("DrivingUI/Analysys/Back/Distance").TrimEnd('m')), 120, 220);
            EngineHost.Run(0.05f);
            // Once back in STANDBY, the scene writes SWING_READY to shared memory and shows the
            // Ready image.
            Assert.Equal((int)ENUM_SWING_STATUS.SWING_READY, SharedMemory.ReadSwingStatus());
            Assert.Equal("(image)", Shown("DrivingUI/Ready"));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void ShortGameLaunchesAndMovesToTheNextPosition()
        {
            Load("ShortGame");
            EngineHost.Run(0.5f);
            // The hole starts 30 m away. "Alpha1" moves it to (0,0,10) and the display to 10.0m.
            Assert.Equal("30.0m", Shown("ShotGame_UI/HoleFlag/Dis_height/Distance"));

            Program.Execute("Alpha1");
            EngineHost.Run(0.5f);
            Transform ball = m_scene.Make("ShorGameball").transform;
            Assert.Equal(new Vector3(0, 0, 10), m_scene.Make("Hole").transform.position);
            Assert.Equal("10.0m", Shown("ShotGame_UI/HoleFlag/Dis_height/Distance"));

            // 12 m/s at 30° gives about (0, 12·sin30° = 6, 12·cos30° ≈ 10.4), so both y and z
            // exceed 5.
            Program.Execute("shot 12 30 0 5000 0");
            EngineHost.Run(0.1f);
            var rb = ball.GetComponent<Rigidbody>();
            Assert.True(rb.velocity.z > 5 && rb.velocity.y > 5);
            Assert.Equal("12.0m/s", Shown("ShotGame_UI/Analysys/Back/BallSpeed"));
            Assert.Equal("Ball_Tail(Clone)", ball.GetChild(0).name);

            // Two OnCollisionStay messages with the Green collider, plus zeroed velocities, put
            // the ball at rest on the green. After 3 s the ball is at (3,0,0) and the hole at
            // (9,0,8). The ball faces the hole along (6,0,8)/10 = (0.6,0,0.8).
            var ground = new Collision { collider = m_scene.Get<MeshCollider>("Green") };
            ball.gameObject.SendMessage("OnCollisionStay", ground);
            ball.gameObject.SendMessage("OnCollisionStay", ground);
            rb.velocity = rb.angularVelocity = Vector3.zero;
            EngineHost.Run(3);
            Assert.Equal(new Vector3(3, 0, 0), ball.position);
            Assert.Equal(new Vector3(9, 0, 8), m_scene.Make("Hole").transform.position);
            Assert.True((ball.forward - new Vector3(0.6f, 0, 0.8f)).magnitude < 1e-4f);
            Assert.Equal(ENUM_GAMESTATUS.STANDBY, m_scene.Get<ShortGameMgr>("ShortGameMgr").GetGameStatus());
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void PhysicsPanelSavesAppliesAndRereads()
        {
            // Deleting the settings file makes the panel start from defaults, with gravity -9.81.
            File.Delete(Path.Combine(Application.streamingAssetsPath, "BallParam.txt"));
            Load("ShortGame");
            const string gravity = "PhysicPanel/PhysicGrid/Slider_Gravity";
            // The field's displayed text is the value in brackets, for example "[-9.81]".
            Assert.Equal("[-9.81]", Shown(gravity + "/Text/InputField"));
            Assert.Equal(-9.81f, m_scene.Get<Slider>(gravity).value);

            // Moving the slider updates the field, and typing in the field moves the slider.
            m_scene.Get<Slider>(gravity).value = -8;
            Assert.Equal("[-8]", Shown(gravity + "/Text/InputField"));
            Program.Execute("type " + gravity + "/Text/InputField -5.5");
            Assert.Equal(-5.5f, m_scene.Get<Slider>(gravity).value);
            var field = m_scene.Get<InputField>(gravity + "/Text/InputField");
            field.text = "";
            foreach (char key in "-5.05") // "-5.0" keeps its zero while typing
                field.text += key;
            Assert.Equal("[-5.05]", Shown(gravity + "/Text/InputField"));
            Assert.Equal(-5.05f, m_scene.Get<Slider>(gravity).value);
            // 99 is clamped to 20, and the field then shows the clamped value.
            Program.Execute("type " + gravity + "/Text/InputField 99");
            Assert.Equal(20, m_scene.Get<Slider>(gravity).value);
            Assert.Equal("[20]", Shown(gravity + "/Text/InputField"));
            Program.Execute("type " + gravity + "/Text/InputField -5");
            // Confirm saves the settings, which GetPhysics then reads as -5, and applies them to
            // Physics.gravity. The ball's drag and the green's bounciness must read 0.6
            // afterwards.
            Program.Execute("click PhysicPanel/Confirm");
            Assert.Equal(-5, PhysicConfig.GetPhysics().Gravity);
            Assert.Equal(-5, Physics.gravity.y);
            Assert.Equal(0.6f, m_scene.Get<Rigidbody>("ShorGameball").drag);
            Assert.Equal(0.6f, m_scene.Get<MeshCollider>("Green").material.bounciness);

            Program.Execute("click PhysicPanel/Cancle");
            Assert.False(m_scene.Make("PhysicPanel").activeSelf);
            // Saving -7 outside the panel and then reactivating the panel must show the new value,
            // so the panel reads the settings again each time it opens.
            st_Physic p = PhysicConfig.GetPhysics();
            p.Gravity = -7;
            PhysicConfig.SaveBallParam(p);
            m_scene.Make("PhysicPanel").SetActive(true);
            Assert.Equal("[-7]", Shown(gravity + "/Text/InputField"));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void ManualShotPanelLaunchesTheTypedShot()
        {
            Load("ShortGame");
            Assert.False(m_scene.Make("EditPanel").activeSelf);

            // "E" opens the hidden EditPanel. Enter_y is the launch angle, Enter_z the speed and
            // Enter_bSpine the back spin, as the ShortGame shot above uses 12 m/s at 30°.
            Program.Execute("E");
            EngineHost.Run(0.05f);
            Assert.True(m_scene.Make("EditPanel").activeSelf);
            Program.Execute("type EditPanel/Enter_y 30");
            Program.Execute("type EditPanel/Enter_z 12");
            Program.Execute("type EditPanel/Enter_bSpine 5000");
            Program.Execute("click EditPanel/Launch");

            Assert.Equal(ENUM_GAMESTATUS.LAUNCH, m_scene.Get<ShortGameMgr>("ShortGameMgr").GetGameStatus());
            Assert.True(m_scene.Get<Rigidbody>("ShorGameball").velocity.z > 5);
        }

        string[] Cameras()
        {
            // Lists every virtual camera under CinemachineManager in hierarchy order. Shots add
            // cameras, so the list grows with each one.
            return m_scene.Make("CinemachineManager").GetComponentsInChildren<Cinemachine.CinemachineVirtualCameraBase>().Select(c => c.name).ToArray();
        }

        [Fact]
        public void ShotCamerasFrameTheBall()
        {
            Load("DrivingRange");
            Assert.Equal(new[] { "E_START_LOOK" }, Cameras());
            Transform cam = m_scene.Make("CinemachineManager").GetComponentsInChildren<Cinemachine.CinemachineVirtualCameraBase>()[0].transform;
            // The start camera sits 0.9 m up and 2.5 m behind the origin, looking along +z.
            Assert.Equal(new Vector3(0, 0.9f, -2.5f), cam.position);
            Assert.Equal(Vector3.forward, cam.forward);

            // 60 m/s at 12° adds E_GOODBIRDHIGH_FOLLOW, E_BIRD_FOLLOW and a new E_START_LOOK, for
            // four cameras. 30 m/s at 25° adds E_BIRD_FOLLOW and E_START_LOOK, for six. 12 m/s at
            // 30° adds only E_START_LOOK.
            RangeShot(0, 12, 60);
            Assert.Equal(new[] { "E_START_LOOK", "E_GOODBIRDHIGH_FOLLOW", "E_BIRD_FOLLOW", "E_START_LOOK" }, Cameras());
            RangeShot(0, 25, 30);
            Assert.Equal(new[] { "E_BIRD_FOLLOW", "E_START_LOOK" }, Cameras().Skip(4));
            RangeShot(0, 30, 12);
            Assert.Equal(new[] { "E_START_LOOK" }, Cameras().Skip(6));

            // This test builds a second scene, so EngineHost is reset before the second Load
            // rather than only in Dispose.
            EngineHost.Reset();
            Load("ShortGame");
            CinemachinManager.Instance.Set_CineCam(E_CAM_TYPE.E_HOLE_LOOK);
            var hole = GameObject.Find("CinemachineManager/CamFolder/E_HOLE_LOOK").GetComponent<Cinemachine.CinemachineVirtualCamera>();
            // The hole camera sits 0.7 m up at the hole's z of 30 and looks at BallPositon.
            Assert.Equal(new Vector3(0, 0.7f, 30), hole.transform.position);
            Assert.Equal(m_scene.Make("BallPositon").transform, hole.LookAt);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void FieldMarkersFollowTheUnitFile()
        {
            // UnitType.dat chooses which field markers are active; with "meter" the UnitMeter
            // objects show.
            string file = Path.Combine(Application.streamingAssetsPath, "UnitType.dat");
            Load("DrivingRange");
            Assert.True(m_scene.Make("UnitMeter").activeSelf);
            Assert.False(m_scene.Make("UnitYard").activeSelf);
            try
            {
                File.WriteAllText(file, "yard\n");
                Load("DrivingRange");
                Assert.False(m_scene.Make("UnitMeter").activeSelf);
                Assert.True(m_scene.Make("UnitYard").activeSelf);
                Assert.True(m_scene.Make(UI + "/UnitYard").activeSelf);
            }
            finally
            {
                // The file is written back in finally so later tests see meters even when an
                // assert above fails.
                File.WriteAllText(file, "meter\n");
            }
        }

        [Fact]
        public void SensorPhysicBallWaitsAndRestarts()
        {
            Load("SensorPhysic");
            Transform ball = m_scene.Make("SensorBall").transform;
            // SensorBall and BallPosition are both turned 90° about y.
            Assert.Equal(90, ball.eulerAngles.y, 3);
            Assert.Equal(90, m_scene.Make("BallPosition").transform.eulerAngles.y, 3);

            Program.Execute("E");
            EngineHost.Run(0.05f);
            foreach (var typed in new[] { "Enter_x 2", "Enter_y 15", "Enter_z 20", "Enter_bSpine 3000" })
                Program.Execute("type EditPanel/" + typed);
            Assert.Equal("[2]", Shown("EditPanel/Enter_x"));
            Program.Execute("click EditPanel/Launch");

            var sensorBall = ball.GetComponent<SensorBall>();
            Assert.True(sensorBall.BallMove);
            // The expected velocity is SphereToVector(20, 2, 15) plus (3,0,0), rotated 90° about y
            // to the ball's heading. Comparing strings limits the check to two decimals.
            Vector3 launch = Quaternion.Euler(0, 90, 0) * (Ball.SphereToVector(20, 2, 15) + new Vector3(3, 0, 0));
            Assert.Equal(launch.ToString(), ball.GetComponent<Rigidbody>().velocity.ToString());
            Assert.Equal("Tail(Clone)", ball.GetChild(0).name);
            // The ball is placed and stopped by hand. It must stay put for 1.5 s, then within one
            // more second be reset to (0, 0.02, 0) with a 90° heading, its tail removed and
            // BallMove false.
            ball.position = new Vector3(5, 0, 20);
            ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
            EngineHost.Run(1.5f);
            Assert.Equal(new Vector3(5, 0, 20), ball.position);
            EngineHost.Run(1);
            Assert.Equal(new Vector3(0, 0.02f, 0), ball.position);
            Assert.Equal(90, ball.eulerAngles.y, 3);
            Assert.Equal(0, ball.childCount);
            Assert.False(sensorBall.BallMove);
        }

        [Fact]
        public void DllTestCallsTheNativeLibrary()
        {
            Load("SensorPhysic");
            // Building the scene and its first frames must leave a DllTest component without
            // recording any exception.
            Assert.NotNull(m_scene.Get<DllTest>("DllTest"));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void DrivingRangeHelpersRun()
        {
            Load("DrivingRange");
            Program.Execute("Alpha1");
            Program.Execute("A");
            EngineHost.Run(0.1f);

            Assert.Equal(50, m_scene.Make("Target").transform.position.z);
            // The compass copies the main camera's rotation. TargetLabel sits at the target's
            // screen point as seen from Camera.main.
            Assert.Equal(m_scene.Make("Main Camera").transform.rotation.eulerAngles, m_scene.Make("Compass").transform.eulerAngles);
            Camera main = Camera.main;
            Assert.Equal(main.WorldToScreenPoint(m_scene.Make("Target").transform.position), m_scene.Make(UI + "/TargetLabel").transform.position);
            Assert.Equal("shot", m_scene.Get<AudioSource>("Sound").clip.name);
            Assert.Equal(60, Application.targetFrameRate);
            Assert.True(RenderSettings.skybox.GetFloat("_Rotation") > 0);
            // Spin is set directly, and 0.1 s of frames must change the ball's rotation.
            m_scene.Get<BallSpin>("GolfBall").SetSpin(300, 3000);
            Quaternion before = m_scene.Make("GolfBall").transform.rotation;
            EngineHost.Run(0.1f);
            Assert.NotEqual(before.eulerAngles, m_scene.Make("GolfBall").transform.eulerAngles);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void ShortGameHelpersRun()
        {
            Load("ShortGame");
            EngineHost.Run(0.5f);

            Assert.True(m_scene.Make("MinimapCamera/HoleIcon").activeSelf);
            // The hole position (0,0,30) reaches the green material's _holePos vector, with w at
            // 0.
            Assert.Equal(new Vector4(0, 0, 30, 0).ToString(), m_scene.Get<MeshRenderer>("Green").sharedMaterial.GetVector("_holePos").ToString());
            Assert.Equal(new Vector3(0, 5, 30), m_scene.Make("GreenHeightCamera").transform.position);
            Assert.True(m_scene.Make("Hole/Flag/Pole").activeSelf);
            Program.Execute("click ShotGame_UI/Minimap/Map");
            // The effect is added as a child of EffectManager and is gone after 1.1 s of frames.
            Singleton<EffectManager>.Instance.ShowCollion(Vector3.one, E_PARTICLECOLLISION.E_GROUND);
            Assert.Equal(1, m_scene.Make("EffectManager").transform.childCount);
            EngineHost.Run(1.1f);
            Assert.Equal(0, m_scene.Make("EffectManager").transform.childCount);
            // With the ball 0.5 m from the hole, the flag pole is hidden.
            m_scene.Make("ShorGameball").transform.position = new Vector3(0, 0, 29.5f);
            EngineHost.Run(0.05f);
            Assert.False(m_scene.Make("Hole/Flag/Pole").activeSelf);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Theory]
        [InlineData(4, "Perpect")]
        [InlineData(9, "Excellent")]
        [InlineData(14, "Great")]
        [InlineData(19, "GoodJob")]
        [InlineData(25, null)]
        public void ShotIsGradedByItsDistanceFromTheTarget(float offset, string grade)
        {
            // The same 20 m/s, 30° shot is computed first to find its stop point, and the target
            // is placed beside that point on x. Offsets 4, 9, 14 and 19 give Perpect, Excellent,
            // Great and GoodJob; 25 gives no grade.
            var flight = new GameObject().AddComponent<BallFlightManager>();
            flight.CreateTrajectory(new double[] { 0, 30, 20, 0, 3000, 0 }, IntegratedOptionData.Default());
            Vector3 stop = flight.GetBallPath(flight.GetTrajectoryCount() - 1);
            Load("DrivingRange");
            m_scene.Make("Target").transform.position = stop + new Vector3(offset, 0, 0);

            RangeShot(0, 30, 20);

            // Exactly one grade object may be active, or none.
            var shown = new[] { "Perpect", "Excellent", "Great", "GoodJob" }.Where(g => m_scene.Make(UI + "/ShotResult/" + g).activeSelf);
            Assert.Equal(grade == null ? new string[0] : new[] { grade }, shown);
        }

        [Fact]
        public void SharesCountLeftCentreAndRight()
        {
            Load("DrivingRange");
            foreach (var m in new[] { "everage_left", "everage_center", "everage_right" })
                m_scene.Get<Text>(UI + "/LandingZone/Distance_Everage/" + m);

            // Direction -60 counts as left and 60 as right. After four shots (one left, one right,
            // two centre) the shares are 25%, 50% and 25%.
            RangeShot(-60, 30, 20);
            Assert.Equal("100.0%", Shown(UI + "/LandingZone/Distance_Everage/everage_left"));
            RangeShot(60, 30, 20);
            RangeShot(0, 30, 20);
            RangeShot(0, 30, 20);
            Assert.Equal("25.0%", Shown(UI + "/LandingZone/Distance_Everage/everage_left"));
            Assert.Equal("50.0%", Shown(UI + "/LandingZone/Distance_Everage/everage_center"));
            Assert.Equal("25.0%", Shown(UI + "/LandingZone/Distance_Everage/everage_right"));
        }

        [Fact]
        public void ReadyMarksFollowTheSwingStatusWhileWaiting()
        {
            Load("DrivingRange");
            Assert.Equal("(image)", Shown(UI + "/NotReady"));

            // While the range waits, the Ready and NotReady marks follow the swing status written
            // to shared memory.
            SharedMemory.WriteSwingStatus((int)ENUM_SWING_STATUS.SWING_READY);
            EngineHost.Run(0.05f);
            Assert.Equal("(image)", Shown(UI + "/Ready"));
            // The second launch comes while the first is in flight and must not replace it: the
            // shown ball speed stays 60.0. WAIT then hides both marks during the shot.
            Range.Launch_ball(new double[] { 0, 12, 60, 0, 2500, 0 }, 0, E_UNIT_TYPES.MeterPerSecond);
            Range.Launch_ball(new double[] { 0, 30, 20, 0, 2500, 0 }, 0, E_UNIT_TYPES.MeterPerSecond);
            SharedMemory.WriteSwingStatus((int)ENUM_SWING_STATUS.WAIT);
            EngineHost.Run(0.05f);
            Assert.Null(Shown(UI + "/Ready"));
            Assert.Null(Shown(UI + "/NotReady"));
            Assert.Equal("60.0<size=16> m/s</size>", Shown(UI + "/Analysys/BallSpeed/Value"));
        }
    }
}
