/*
 * Tests for game logic that run without loading a scene: the ball flight model, GolfMgr's launch
 * overloads, unit formatting, small helpers, the physics settings file and the language table.
 * Each test builds its objects with AddComponent or calls statics directly, then checks the
 * results with xUnit asserts. The launch arrays are read in one order throughout: direction,
 * launch angle, speed, side spin, back spin, and a last value that is 0 in every test here. The
 * physics test switches the thread culture to de-DE and sets it back itself.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using NetworkManager.Resource;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameLogicTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test method, so this runs before each test. Every
        /// test then starts from EngineHost's reset state. The invariant culture makes expected
        /// strings such as "1,234.6m" independent of the machine's locale.
        /// </summary>
        public GameLogicTests()
        {
            EngineHost.Reset();
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void FlightModelCarriesADriveAndRollsOnAfterLanding()
        {
            var flight = new GameObject().AddComponent<BallFlightManager>();

            // The shot is 60 m/s at a 12° launch with 2500 rpm back spin. CreateTrajectory returns
            // true when it accepts the input and builds the sampled path that the getters below
            // read.
            Assert.True(flight.CreateTrajectory(new double[] { 0, 12, 60, 0, 2500, 0 }, IntegratedOptionData.Default()));

            // The land index marks the sample where the ball reaches the ground, which is why its
            // y must lie within ±0.1. The last sample is where the ball stops, so stop.z >
            // landing.z proves it rolled on after landing.
            int land = flight.GetLandIndex();
            Vector3 landing = flight.GetBallPath(land);
            Vector3 stop = flight.GetBallPath(flight.GetTrajectoryCount() - 1);
            // With direction 0 the flight should stay on the z axis: a carry of 180–280 m with
            // under 1 m of sideways drift.
            Assert.InRange(landing.z, 180, 280);
            Assert.InRange(Mathf.Abs(landing.x), 0, 1);
            Assert.InRange(landing.y, -0.1f, 0.1f);
            Assert.True(stop.z > landing.z);
            // The apex must lie strictly between launch (index 0) and landing. GetApexHeight must
            // agree with that sample's y when both are rounded to one decimal place.
            Assert.InRange(flight.GetApexIndex(), 1, land - 1);
            Assert.Equal(flight.GetApexHeight(), flight.GetBallPath(flight.GetApexIndex()).y, 1);
            Assert.InRange(flight.GetApexHeight(), 10, 40);

            // A shot without spin has no lift, but it still lands and rolls.
            Assert.True(flight.CreateTrajectory(new double[] { 0, 12, 40, 0, 0, 0 }, IntegratedOptionData.Default()));
            Assert.InRange(flight.GetBallPath(flight.GetLandIndex()).z, 20, 120);
            Assert.True(flight.GetBallPath(flight.GetTrajectoryCount() - 1).z > flight.GetBallPath(flight.GetLandIndex()).z);
        }

        /// <summary>
        /// Each row changes one input of the valid shot (60 m/s, 12°, 2500 rpm, "Normal"): zero
        /// speed, 100.5 m/s, a 91° launch, 25000 rpm back spin, or an unknown green hardness.
        /// CreateTrajectory must return false for every row.
        /// </summary>
        [Theory]
        [InlineData(0, 12, 2500, "Normal")]
        [InlineData(100.5, 12, 2500, "Normal")]
        [InlineData(60, 91, 2500, "Normal")]
        [InlineData(60, 12, 25000, "Normal")]
        [InlineData(60, 12, 2500, "Icy")]
        public void FlightModelRefusesOutOfRangeInput(double speed, double angle, double backSpin, string green)
        {
            var flight = new GameObject().AddComponent<BallFlightManager>();
            var option = IntegratedOptionData.Default();
            // Green hardness travels in the option data, not the array, so the last row exercises
            // the option check rather than the numbers.
            option.GreenHardnessType = green;

            Assert.False(flight.CreateTrajectory(new double[] { 0, angle, speed, 0, backSpin, 0 }, option));
        }

        /// <summary>
        /// Records both Launch_ball overloads. The array overload keeps the option and then calls
        /// the base, so the test can see which Vector3 call GolfMgr makes from an array.
        /// </summary>
        class RecordingMgr : GolfMgr
        {
            public readonly List<string> Calls = new List<string>();
            public IntegratedOptionData Option;

            public override void Launch_ball(Vector3 v, float back_spin, float side_spin)
            {
                // Vector3 prints with two decimals here, so (1,2,3) is recorded as "(1.00, 2.00,
                // 3.00)". The spins print as plain invariant numbers.
                Calls.Add(v + " " + back_spin + " " + side_spin);
            }

            public override void Launch_ball(double[] data, IntegratedOptionData option)
            {
                Option = option;
                Calls.Add("option " + string.Join(" ", data));
                // Without the base call the expected Vector3 entries would never appear. Each
                // "option" entry is followed by a vector of data[0..2], with back spin taken from
                // data[4] and side spin from data[3].
                base.Launch_ball(data, option);
            }
        }

        [Fact]
        public void GolfMgrHandsLaunchesOn()
        {
            var mgr = new GameObject().AddComponent<RecordingMgr>();

            mgr.Launch_ball(new Vector3(1, 2, 3), 4000, 300, 1.5f);
            // The speed is given as UnitConverter.MPH * 50 with MilesPerHour. It must reach the
            // option overload as 50, so the array is turned into m/s before the option call.
            mgr.Launch_ball(new double[] { -2, 14, UnitConverter.MPH * 50, 300, 4000, 0 }, 2, E_UNIT_TYPES.MilesPerHour);
            mgr.Launch_ball(new double[] { 1, 10, 40, 0, 3000, 0 }, 0, E_UNIT_TYPES.MeterPerSecond);

            // Three calls produce five entries, because each array call is recorded once as
            // "option" and once as the Vector3 it produces. mgr.Option holds the last call's
            // option, which was made from argument 0 and must carry the ShotType "Driver".
            Assert.Equal(new[] { "(1.00, 2.00, 3.00) 4000 300", "option -2 14 50 300 4000 0", "(-2.00, 14.00, 50.00) 4000 300",
                "option 1 10 40 0 3000 0", "(1.00, 10.00, 40.00) 3000 0" }, mgr.Calls);
            Assert.Equal("Driver", mgr.Option.ShotType);
        }

        [Fact]
        public void ValuesAreShownInTheOptionDataUnits()
        {
            // GetOptionDataTranslate chooses the display unit for each data kind: carry in meters,
            // ball speed in m/s, face angle in degrees, side spin in rpm.
            Assert.Equal(E_UNIT.E_Meter, ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.Carry));
            Assert.Equal(E_UNIT.E_MeterPerS, ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.BallSpeed));
            Assert.Equal(E_UNIT.E_Degree, ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.FaceAngle));
            Assert.Equal(E_UNIT.E_Rpm, ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.SideSpin));
            // With a size argument (16) the unit text is wrapped in a <size=16> tag; without one
            // it follows the number directly. The default shows one decimal with a group
            // separator, so 1234.56 becomes "1,234.6m".
            Assert.Equal("60.2<size=16> m/s</size>", UseFul.GetUnit(E_UNIT.E_MeterPerS, 60.2, 16, 1));
            Assert.Equal("1,234.6m", UseFul.GetUnit(E_UNIT.E_Meter, 1234.56));
            // Yard and mph outputs convert from metric input: 100 m / 0.9144 = 109.36, shown as
            // 109.4 y; 40 m/s × 2.23694 = 89.48, shown as 89.5 mph.
            Assert.Equal("109.4y", UseFul.GetUnit(E_UNIT.E_Yard, 100));
            Assert.Equal("89.5mph", UseFul.GetUnit(E_UNIT.E_MilePerH, 40));
            // Horizontal spin shows its side as a letter instead of a sign: -350 gives "R350" and
            // 350 gives "L350", both with 0 decimals.
            Assert.Equal("R350rpm", UseFul.GetUnit(E_UNIT.E_RPMHOR, -350, 0));
            Assert.Equal("L350<size=16> rpm</size>", UseFul.GetUnit(E_UNIT.E_RPMHOR, 350, 16, 0));
            Assert.Equal("0.0m", UseFul.GetUnit(E_UNIT.E_Meter));
            // The string converters pass "-" through unchanged. 100 yd gives 91.4 m and 2640 ft
            // gives 0.5 mi.
            Assert.Equal("-", UnitConverter.MetersToYards("-"));
            Assert.Equal("91.4", UnitConverter.YardsToMeters("100"));
            Assert.Equal("0.5", UnitConverter.FeetToMiles("2640"));
        }

        [Fact]
        public void UtilityCalls()
        {
            Assert.True(UseFul.isPassCheck("abc123!xyz"));
            // This string is rejected and differs from the accepted one by having no digit.
            Assert.False(UseFul.isPassCheck("abcdefgh!"));
            // GetPercent(200, 50) = 50 / 200 × 100 = 25. GetPercentValue(200, 25) = 25% of 200 =
            // 50.
            Assert.Equal(25, UseFul.GetPercent(200, 50));
            Assert.Equal(50, UseFul.GetPercentValue(200, 25));
            Assert.Equal(270, UseFul.CalculateAngle(Vector3.zero, Vector3.right), 3);
            Assert.Equal(-90, UseFul.GetAngle(Vector2.zero, new Vector2(0, -1)), 3);
            // 83.7 s becomes "01:23": zero-padded minutes and whole seconds, with the fraction
            // dropped.
            Assert.Equal("01:23", UseFul.GetStringToTime(83.7f));
            Assert.Equal("b", UseFul.GetMiddleString("a[b]c", "[", "]"));
            Assert.Equal(new Vector3(1.5f, 2, 3), UseFul.StringToVector3("(1.5, 2, 3)"));
            // The arguments are speed 10, direction 0 and elevation 30. That gives y = 10·sin30° =
            // 5 and z = 10·cos30° ≈ 8.66.
            Vector3 launch = UseFul.SphereToVector(10, 0, 30);
            Assert.Equal(5, launch.y, 3);
            Assert.Equal(8.66, launch.z, 2);
            // A direction of 90 turns the horizontal part onto +x. The UseFul and Ball versions
            // must agree; comparing strings limits the check to two decimals.
            foreach (Vector3 sideways in new[] { UseFul.SphereToVector(10, 90, 30), Ball.SphereToVector(10, 90, 30) })
                Assert.Equal(new Vector3(8.66f, 5, 0).ToString(), sideways.ToString());
            // Height is ignored: (0,5,0) to (3,0,4) gives √(3² + 4²) = 5, not √50.
            Assert.Equal(5, UseFul.GetFlatDistance(new Vector3(0, 5, 0), new Vector3(3, 0, 4)), 4);
            // The range includes its lower bound 10; 51 lies outside [10, 50].
            Assert.True(UseFul.GetBetweenValue(10, 10, 50));
            Assert.False(UseFul.GetBetweenValue(51, 10, 50));
            Assert.Equal("7iron", ClientManager.m_ClubString[(int)E_CLUB.E_7iron]);
            Assert.Equal("2.3.00", Version.version);
        }

        [Fact]
        public void PhysicsSettingsAreMadeSavedAndLoaded()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE"); // the file keeps its dots
            // Deleting the file first forces GetPhysics down the path that writes a new file with
            // defaults.
            string file = Path.Combine(Application.streamingAssetsPath, "BallParam.txt");
            File.Delete(file);

            st_Physic p = PhysicConfig.GetPhysics();

            Assert.True(File.Exists(file));
            Assert.Equal(-9.81f, p.Gravity);
            Assert.Equal(0.6f, p.ApronBounce);
            Assert.Equal(0.1f, p.BallFriction);
            // After saving, a reload must return the changed fields and keep untouched ones, such
            // as RoughFriction 0.8, at their defaults.
            p.Gravity = -5.5f;
            p.BunkerBounce = 0.25f;
            PhysicConfig.SaveBallParam(p);
            st_Physic loaded = PhysicConfig.GetPhysics();
            Assert.Equal(-5.5f, loaded.Gravity);
            Assert.Equal(0.25f, loaded.BunkerBounce);
            Assert.Equal(0.8f, loaded.RoughFriction);
            // Later tests, including the scene physics panel test, expect a missing file or
            // defaults, so the file is removed again here.
            File.Delete(file);
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void LanguageTableAnswersTextByKey()
        {
            var data = Singleton<DataLoadManager>.Instance;

            // Read returns a table keyed by E_LanguageText, with a text and a desc for each entry.
            Assert.Equal("Carry", data.Read(E_LANGUAGE.EN)[E_LanguageText.CARRY].text);
            Assert.Equal("Total distance, meters", data.Read(E_LANGUAGE.EN)[E_LanguageText.DISTANCE].desc);
            // LoadLanguage switches the language that GetLangText answers from, so the same keys
            // give the Korean and then the Chinese text.
            data.LoadLanguage(E_LANGUAGE.KR);
            Assert.Equal("거리", data.GetLangText(E_LanguageText.DISTANCE));
            data.LoadLanguage(E_LANGUAGE.CN);
            Assert.Equal("速度", data.GetLangText(E_LanguageText.SPEED));
        }
    }
}
