/*
 * Simulates a golf shot in 10 ms steps and serves the resulting ball path to the game.
 * CreateTrajectory maps shot measurements and course options into an input record.
 * LPBT_BALL_TRAJECTORY validates it and integrates one flight to the first landing. It then
 * alternates LP_BALL_BOUNCE2 and LP_BALL_FLIGHT for up to 20 hops and finishes with LP_BALL_ROLL.
 * A stLPBT_Run_Info value carries position, time index, spins and landing or relaunch data between
 * these stages, each reading what the previous one wrote. The first flight fills the flight
 * arrays, hops and roll fill the run array, and GetBallPath joins both at the carry index.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;
using NetworkManager.Resource;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds only the result of the last successful CreateTrajectory; a failed call returns before
/// assignment, so the previous path and count stay readable.
/// </summary>
public class BallFlightManager : Singleton<BallFlightManager>
{
    // LPBT_BallTrajectory Class
    const double LPBT_VERSION = 1.00;
    /// <summary>
    /// Used as π in the degree/radian conversions and, divided by 30, to turn rpm into rad/s.
    /// </summary>
    const double PHI = 3.141592;

    /* Tee 티 높이 : 중형계란 높이 = 45mm */
    const double TEEHEIGHT = 0.045000;

    /* 중력 가속도 */
    const double GRAVITY_CONSTANT = 9.8066;

    /* ball properties */
    /* 공 반경 */
    const double BALL_RADIUS = 0.02134;
    /* 공 무게 */
    const double BALL_MASS = 0.04593;
    /* 공 단면적 */
    const double BALL_AREA = 0.0014306671737952;

    /* air properties */

    /* 해수면 압력 */
    const double SEA_LEVEL_PRESURE = 101325;
    /* 공기 M.W., 28.97 kg/kmol */
    const double MW_AIR = 28.97;
    /* 수증기 M.W., 18.02 kg/kmol */
    const double MW_WAT = 18.02;
    /* 포화증기압 계산용 상수 A */
    const double LOG_SAT_PRESURE_A = 8.07131;
    /* 포화증기압 계산용 상수 B */
    const double LOG_SAT_PRESURE_B = 1730.63;
    /* 포화증기압 계산용 상수 C */
    const double LOG_SAT_PRESURE_C = 233.426;
    /* 기체상수, R = 8.31451 kg*m^2/s/K/mol */
    const double GAS_CONSTANT_R = 8.31451;
    /// <summary>
    /// Used three ways: as the time constant in seconds of the spin decay in LP_BALL_FLIGHT (after
    /// 3 s spin keeps e^-0.1, about 90 %), as the 30 in the rpm-to-rad/s conversion, and as a 30
    /// degree landing-angle threshold in LP_BALL_BOUNCE2.
    /// </summary>
    const double SPIN_DECADE_RATE = 30.00;

    /* CD coefficient */
    const double CD_LINE_FITTING_X_B = 0.267;
    const double CD_LINE_FITTING_Y_B = 0.210;
    const double CD_LINE_FITTING_X_T = 0.500;
    const double CD_LINE_FITTING_Y_T = 0.175;
    const double CD_LINE_FITTING_SEPERATE = 0.150;

    /* 탄도 계산 한계선속도 계산식 관련 계수 */
    const double CL_LINE_FITTING_X_A = 0.9114;
    const double CL_LINE_FITTING_Y_A = 0.075;
    const double CL_LINE_FITTING_X_B = 0.7111;
    const double CL_LINE_FITTING_Y_B = 0.088;
    const double CL_LINE_FITTING_X_C = 0.512;
    const double CL_LINE_FITTING_Y_C = 0.1333;
    const double CL_LINE_FITTING_X_D = 0.318;
    const double CL_LINE_FITTING_Y_D = 0.2;
    const double CL_LINE_FITTING_SEPERATE_1 = 0.0861;
    const double CL_LINE_FITTING_SEPERATE_2 = 0.2065;
    const double CL_LINE_FITTING_SEPERATE_3 = 0.3;

    /// <summary>
    /// State handed between stages: LP_BALL_BOUNCE2 turns the landing fields into launch fields,
    /// LP_BALL_FLIGHT turns launch fields and position into landing fields, and LP_BALL_ROLL starts
    /// from the last landing. m_iTimeIndex counts 10 ms steps across all hops so run rows follow
    /// on; an odd m_iIsReversed makes positions advance backwards.
    /// </summary>
    private struct stLPBT_Run_Info
    {
        /* 발사 속도 (m/sec) */
        public double m_dLaunchVel;
        /* 발사각 (rad) */
        public double m_dLaunchAngle;
        /* 방향각 (rad) */
        public double m_dLaunchDirection;
        /* 역회전 (rad/sec) */
        public double m_dBackSpin_RAD;
        /* 옆회전 (rad/sec) */
        public double m_dSideSpin_RAD;
        /* Rifle Spin (rad/sec) */
        public double m_dRifleSpin_RAD;
        /* 바람 세기 (m/sec) */
        public double m_dWindSpeed;
        /* 바람 부는 방향 (rad) : 참고) 역풍=0, 순풍=180, 좌에서우=90, 우에서좌=-90 */
        public double m_dWindDirection;
        /* 대기온도 (celcius) */
        public double m_dTemperature;
        /* 습도(%) */
        public double m_dHumidRate;
        /* 해발 고도(m) */
        public double m_dAltitude;
        /* 잔디 경도 (0:ultra 1:soft 2:hard 3:ultra_hard) */
        public double m_dGreenHardness;
        /* 잔디 진행 속도 (m/sec) */
        public double m_dGreenSpeed;
        /* CLUB TYPE : 0:그냥공 1:Tir 2:PUTT */
        public int m_iClubType;

        /* 착지 시 공의 속도(m/sec) */
        public double m_dLandVel;
        /* 착지 시 공의 방향(rad) */
        public double m_dLandDirection;
        /* 착지 시 공의 각도(rad)  */
        public double m_dLandAngle;
        /* 착지 시 공의 스핀 : 좌우방향 역회전량(rad/sec) */
        public double m_dLandSpin;
        /* 최고점 높이 : 처음 정점에 이르러서는 pdLandSpeed=0, pdLandAngle=0 값을 가짐 */
        public double m_dApexHeight;
        /* 튀는 횟수 */
        public int m_iBounceNum;
        /* 역방향으로 날아간 횟수 (타격점 보다 뒤로 날아간 경우) */
        public int m_iIsReversed;
        /* 처음 착지한 위치의 Index */
        public int m_iTimeIndex_FirstLanding;
        /* Time Index : 0.01초 단위로 끊음 */
        public int m_iTimeIndex;

        /* x위치(m) */
        public double m_dBallPositionX;
        /* y위치(m) */
        public double m_dBallPositionY;
        /* z위치(m) */
        public double m_dBallPositionZ;
    };

    /// <summary>
    /// Index plus one gives hardness 1 to 3; an unknown name gives 0, which the input check rejects
    /// with -12.
    /// </summary>
    private static readonly string[] GREEN_HARDNESS = { "Soft", "Normal", "Hard" };

    private stLPBT_OUTPUT2 m_output;
    /// <summary>
    /// Length of the joined path: flight rows before the first landing plus the run rows.
    /// </summary>
    private int m_PathCount;

    /// <summary>
    /// data: direction, launch angle, speed (m/s), side spin, back spin, rifle spin; the rest comes from the option data.
    /// </summary>
    public bool CreateTrajectory(double[] data, IntegratedOptionData option)
    {
        // Spins in data are treated as rpm and angles as degrees; the input check bounds them in
        // those units.
        stLPBT_INPUT2 input = new stLPBT_INPUT2();
        input.m_dLaunchDirection = data[0];
        input.m_dLaunchAngle = data[1];
        input.m_dBallVel = data[2];
        input.m_dSideSpin = data[3];
        input.m_dBackSpin = data[4];
        input.m_dRifleSpin = data[5];
        input.m_dWindSpeed = option.WindSpeed;
        input.m_dWindDirection = option.WindDirection;
        input.m_dTemperature = option.Temperature;
        input.m_dHumidRate = option.Humidity;
        input.m_dAltitude = option.Altitude;
        input.m_dGreenHardness = Array.IndexOf(GREEN_HARDNESS, option.GreenHardnessType) + 1;
        input.m_dGreenSpeed = option.GreenSpeed;
        // Index 0 holds the club type, read by both the range check and the run setup.
        input.m_dReserved = new double[10];
        // CLUB TYPE 1: on the tee, 2: putt, 3: from the ground
        input.m_dReserved[0] = option.ShotTypeInt == 0 ? 1 : option.ShotType == "Putter" ? 2 : 3;

        stLPBT_OUTPUT2 output = new stLPBT_OUTPUT2();
        // About 1200 flight rows fit 12 s of 10 ms steps; the run array holds up to 20 hops of
        // that length plus about 1000 roll steps.
        output.m_arrdBallPosition = new double[1300, 3];
        output.m_arrdBallSpin = new double[1300, 3];
        output.m_arrdBallPosition_Run = new double[25200, 3];
        // Only the range check makes this non-zero (-1 to -14); nothing is stored then.
        if (LPBT_BALL_TRAJECTORY(ref input, ref output) != 0)
            return false;

        m_output = output;
        // m_iIndex_Roll_Stop is the next unwritten run row, so carry 350 with run rows 0–599
        // filled gives 950 points.
        m_PathCount = output.m_iIndex_Carry + output.m_iIndex_Roll_Stop;
        return true;
    }

    public int GetTrajectoryCount()
    {
        return m_PathCount;
    }

    public int GetLandIndex()
    {
        return m_output.m_iIndex_Carry;
    }

    public double GetApexHeight()
    {
        // Height of the ball centre, so it includes BALL_RADIUS and, when teed, TEEHEIGHT.
        return m_output.m_dApexHeight;
    }

    public int GetApexIndex()
    {
        return m_output.m_iIndex_Apex;
    }

    /// <summary>
    /// The flight up to the carry index, then the bounce and roll points, in Unity's axes.
    /// </summary>
    public Vector3 GetBallPath(int index)
    {
        // With 950 points, index 2000 reads point 949 and -5 reads point 0.
        index = Math.Max(0, Math.Min(index, m_PathCount - 1));
        int carry = m_output.m_iIndex_Carry;
        // Past the carry index the run array is read from row 0: carry 350 and index 360 read run
        // row 10.
        double[,] arr = index < carry ? m_output.m_arrdBallPosition : m_output.m_arrdBallPosition_Run;
        int i = index < carry ? index : index - carry;
        // Simulation Y is downrange and Z is height, so they swap for Unity's Y-up axes.
        return new Vector3((float)arr[i, 0], (float)arr[i, 2], (float)arr[i, 1]);
    }

    /// <summary>
    /// Slows the ball along its last launch direction under constant friction plus air drag,
    /// appending a run row per 10 ms step. When the speed reaches zero or changes sign it fills the
    /// rolling, run and total outputs; if that doesn't happen within 10 s none of them are written.
    /// </summary>
    private int LP_BALL_ROLL(ref stLPBT_Run_Info pstRunInfo, ref stLPBT_OUTPUT2 pstOutputParam)
    {
        // 착지 시점의 전처리
        double vel = pstRunInfo.m_dLandVel;
        double greenSpeed = pstRunInfo.m_dGreenSpeed;

        // Friction falls as green speed rises: speed 2.8 gives 0.672 / 2.8 = 0.24, so acc ≈ 2.35
        // m/s², and a ball landing at 2 m/s stops after roughly 0.85 s since drag adds only about
        // 0.036 m/s².
        double Fms = 0.6719999999999999 / greenSpeed;
        double RAIR = 8.366527963200002e-06;
        double area = BALL_AREA;
        // Fixed values, not the weather inputs LP_BALL_FLIGHT uses.
        double CD = 0.47;
        double RO = 1.225;

        double F_R = Fms * BALL_MASS * 9.81;
        double acc = F_R / BALL_MASS;
        double Tr = F_R * BALL_RADIUS / RAIR;

        double phi = pstRunInfo.m_dLaunchDirection * PHI / 180;
        int index = pstRunInfo.m_iTimeIndex;
        int iFirstLanding = pstRunInfo.m_iTimeIndex_FirstLanding;
        double dt = 0.01;
        double v = 0;

        double sideTotal = 0;
        double sTotal = 0;
        double zTotal = 0;

        // sTotal follows X (lateral, sine of the direction) and sideTotal Y (downrange, cosine),
        // both starting at the last landing point.
        sTotal = pstRunInfo.m_dBallPositionX; // 착지시 총 이동거리
        sideTotal = pstRunInfo.m_dBallPositionY; // 옆으로 이동한 거리
        zTotal = BALL_RADIUS; // 착지시 rolling 구간에서의 높이

        v = vel;

        // First roll row, right after the last hop's rows.
        pstOutputParam.m_iIndex_Roll_Start = (index - iFirstLanding - 1);
        for (double t = 0; t < 10; t += dt)
        {
            double fAir = 0.5 * CD * RO * area * v * v / BALL_MASS;
            v -= (acc + fAir) * dt;

            // A landing speed of 0 stops at the first step; the ball never rolls backwards.
            if (vel * v <= 0)
            {
                pstOutputParam.m_dRollingTime = t;
                // Measured from the roll's start, since pstRunInfo still holds the last landing
                // position.
                pstOutputParam.m_dRollingDistance = System.Math.Sqrt((pstRunInfo.m_dBallPositionX - sTotal) * (pstRunInfo.m_dBallPositionX - sTotal)
                    + (pstRunInfo.m_dBallPositionY - sideTotal) * (pstRunInfo.m_dBallPositionY - sideTotal));
                // The next unwritten row, i.e. the run row count.
                pstOutputParam.m_iIndex_Roll_Stop = (index - iFirstLanding - 1);
                pstOutputParam.m_dRunTime = pstOutputParam.m_dBounceTime + pstOutputParam.m_dRollingTime;
                pstOutputParam.m_dRunDistance = pstOutputParam.m_dBounceDistance + pstOutputParam.m_dRollingDistance;
                pstOutputParam.m_dSideTotal = sTotal;
                pstOutputParam.m_dTotalDistance = System.Math.Sqrt(sTotal * sTotal + sideTotal * sideTotal);
                pstOutputParam.m_dTotalTime = pstOutputParam.m_dCarryTime + pstOutputParam.m_dRunTime;
                break;
            }

            if (pstRunInfo.m_iIsReversed % 2 == 0)
            {
                sTotal += v * System.Math.Sin(phi) * dt;
                sideTotal += v * System.Math.Cos(phi) * dt;
            }
            else
            {
                sTotal -= v * System.Math.Sin(phi) * dt;
                sideTotal -= v * System.Math.Cos(phi) * dt;
            }

            // Row offset is the step index less the first-landing index and one, matching the hop
            // rows.
            pstOutputParam.m_arrdBallPosition_Run[index - iFirstLanding - 1, 0] = sTotal;
            pstOutputParam.m_arrdBallPosition_Run[index - iFirstLanding - 1, 1] = sideTotal;
            pstOutputParam.m_arrdBallPosition_Run[index - iFirstLanding - 1, 2] = zTotal;

            index++;
        }

        return 0;
    }

    /// <summary>
    /// Models a putt as sliding on the ground under a constant deceleration that stops it after a
    /// fitted distance, writing run rows from row 0 and zeroing the carry and flight outputs.
    /// </summary>
    private int LP_PUTTING_TRAJECTORY(ref stLPBT_INPUT2 pstTrajectoryParam, ref stLPBT_OUTPUT2 pstOutputParam)
    {
        // Velocity에 따른 Drag Coefficient
        // Drag Coefficient (C)
        // [m/s], [m/s^2], 1/m, 無
        // X > 7.3
        // Y = 0.17647058823529413(X - 7.3) + 6.7
        // 3 < X < 7.3
        // Y = -0.2177X^(2) + 3.0163X - 3.6636
        // 0 < X < 3
        // Y = 0.3897X^(2) - 0.0689X
        double CD;
        // Fitted in launch speed and used below as a stopping distance in metres: 2 m/s gives
        // 0.3897 × 4 − 0.0689 × 2 ≈ 1.42.
        if (pstTrajectoryParam.m_dBallVel > 7.3)
        {
            CD = 0.17647058823529413 * (pstTrajectoryParam.m_dBallVel - 7.3) + 6.7;
        }
        else if (pstTrajectoryParam.m_dBallVel > 3)
        {
            CD = -0.2177 * (pstTrajectoryParam.m_dBallVel * pstTrajectoryParam.m_dBallVel) + 3.0163 * (pstTrajectoryParam.m_dBallVel) - 3.6636;
        }
        else
        {
            CD = 0.3897 * (pstTrajectoryParam.m_dBallVel * pstTrajectoryParam.m_dBallVel) - 0.0689 * pstTrajectoryParam.m_dBallVel;

        }

        // From v² = 2ad: 2 m/s over 1.42 m needs 4 / 2.84 ≈ 1.41 m/s².
        double a_max = pstTrajectoryParam.m_dBallVel * pstTrajectoryParam.m_dBallVel / (2 * CD);

        double acc_x;
        double acc_y;


        acc_x = a_max * System.Math.Sin(pstTrajectoryParam.m_dLaunchDirection * PHI / 180);
        acc_y = a_max * System.Math.Cos(pstTrajectoryParam.m_dLaunchDirection * PHI / 180);

        double x_t = 0;
        double y_t = 0;
        double z_t = BALL_RADIUS;
        pstOutputParam.m_arrdBallPosition[0, 0] = 0;
        pstOutputParam.m_arrdBallPosition[0, 1] = 0;
        pstOutputParam.m_arrdBallPosition[0, 2] = -0.001;
        pstOutputParam.m_dBounceTime = 0;
        pstOutputParam.m_dCarry = 0;
        pstOutputParam.m_dCarryTime = 0;
        pstOutputParam.m_iBounceNum = 0;
        pstOutputParam.m_dSide = 0;
        pstOutputParam.m_iIndex_Roll_Start = 0;
        pstOutputParam.m_iIndex_Under_50m_Stop = 0;
        pstOutputParam.m_dApexHeight = 0;
        pstOutputParam.m_iIndex_Apex = 0;
        pstOutputParam.m_dLandAngle = 0;
        pstOutputParam.m_dLandDirection = 0;
        pstOutputParam.m_dLandingSpinRPM = 0;
        pstOutputParam.m_dDistDirectionOfTargetLine = 0;
        pstOutputParam.m_dLandVel = 0;
        pstOutputParam.m_iIndex_Carry = 0;


        double vel = pstTrajectoryParam.m_dBallVel;
        double angle_z = pstTrajectoryParam.m_dLaunchAngle;
        double angle_x = pstTrajectoryParam.m_dLaunchDirection;
        double angle_z_rad = angle_z * PHI / 180;
        double angle_x_rad = angle_x * PHI / 180;

        double vX_t, vY_t, vZ_t;
        vX_t = vel * System.Math.Cos(angle_z_rad) * System.Math.Sin(angle_x_rad);
        vY_t = vel * System.Math.Cos(angle_z_rad) * System.Math.Cos(angle_x_rad);

        int i = 0;
        double dt = 0.01;


        vZ_t = vel * System.Math.Sin(angle_z_rad);
        int dir = 1;
        // dir lets the stop test catch the lateral speed reaching zero from either side.
        if (vX_t < 0)
            dir = -1;

        for (double t = 0; t < (12); t += dt)
        {
            pstOutputParam.m_arrdBallPosition_Run[i, 0] = x_t;
            pstOutputParam.m_arrdBallPosition_Run[i, 1] = y_t;
            pstOutputParam.m_arrdBallPosition_Run[i, 2] = z_t;

            x_t += vX_t * dt;
            y_t += vY_t * dt;

            vX_t -= acc_x * dt;
            vY_t -= acc_y * dt;

            i = i + 1;

            // A straight putt starts with vX = 0 and acc_x = 0, so only vY turning negative ends
            // it.
            if ((vX_t * dir <= 0) && (vY_t < 0))
            {
                pstOutputParam.m_dRollingTime = t;
                pstOutputParam.m_dRunDistance = System.Math.Sqrt(x_t * x_t + y_t * y_t);
                pstOutputParam.m_dRunTime = t;
                pstOutputParam.m_dSideTotal = x_t;
                pstOutputParam.m_dTotalDistance = System.Math.Sqrt(x_t * x_t + y_t * y_t);
                pstOutputParam.m_iIndex_Roll_Stop = i;
                break;
            }

            if (i >= 1200)
                break;
        }

        return 0;
    }

    /// <summary>
    /// Integrates one airborne stretch in 10 ms steps with spin-dependent drag and lift, gravity,
    /// wind and air density from temperature, humidity and altitude. With iFlagGetExtraTrj 1 it
    /// fills the flight and spin arrays, records carry outputs at the first landing and keeps going
    /// until 12 s or 50 m below ground. With 0 it appends run rows and returns at landing. Either
    /// way the landing state goes back into pstRunInfo.
    /// </summary>
    private int LP_BALL_FLIGHT(ref stLPBT_Run_Info pstRunInfo, ref stLPBT_OUTPUT2 pstOutputParam, int iFlagGetExtraTrj)
    {
        double v = pstRunInfo.m_dLaunchVel;
        double spinY = pstRunInfo.m_dBackSpin_RAD;
        double spinZ = pstRunInfo.m_dSideSpin_RAD;
        double spinX = pstRunInfo.m_dRifleSpin_RAD;
        double windSpeed = pstRunInfo.m_dWindSpeed;
        double wZ = 0;
        double windDirection = pstRunInfo.m_dWindDirection;

        // Wind angle splits like the launch direction, sine to X and cosine to Y, and is
        // subtracted from the ball velocity to get airspeed.
        double vWindX = windSpeed * System.Math.Sin(windDirection * PHI / 180);
        double vWindY = windSpeed * System.Math.Cos(windDirection * PHI / 180);

        double S = BALL_AREA;
        double tmprt = pstRunInfo.m_dTemperature; // 기온,Celcius <-> 섭씨 1도 = 화씨 33.8도
        double tmprt_K = tmprt + 273.15; // 기온,Kelvin
        double humid = pstRunInfo.m_dHumidRate * 0.01; // 상대 습도,%
        double z0 = pstRunInfo.m_dAltitude; // 해수면으로부터의 고도
        double launchangle = pstRunInfo.m_dLaunchAngle * PHI / 180; //발사 각도
        double launchdirection = pstRunInfo.m_dLaunchDirection * PHI / 180; //발사방향
        // 초기 속도
        double vX = v * System.Math.Cos(launchangle) * System.Math.Sin(launchdirection); // [m/s]
        double vY = v * System.Math.Cos(launchangle) * System.Math.Cos(launchdirection); // [m/s]
        double vZ = v * System.Math.Sin(launchangle); // [m/s]

        double CD = 0, CL = 0;
        double vMag;
        double Fx = 0;
        double Fy = 0;
        double Fz = 0;
        double omgX;
        double omgY;
        double Fd_Mx, Fd_My, Fd_Mz, Fd_LGHT;

        double x_t = pstRunInfo.m_dBallPositionX;
        double y_t = pstRunInfo.m_dBallPositionY;
        double z_t = BALL_RADIUS;
        // Only a teed shot (club type 1) starting at the origin is raised by TEEHEIGHT.
        if ((x_t == 0) && (y_t == 0) && (pstRunInfo.m_iClubType == 1))
        {
            z_t += TEEHEIGHT;
        }
        double fr_X, fr_Y, fr_Z;
        fr_X = 0; fr_Y = 0; fr_Z = 0;
        double R;

        // Antoine-form saturation vapour pressure; it depends only on temperature so it is
        // computed once.
        double r1 = LOG_SAT_PRESURE_A - LOG_SAT_PRESURE_B / (LOG_SAT_PRESURE_C + tmprt);
        double sat_press = System.Math.Pow(10, r1);
        double p_H2O;

        double p, RO;
        double RO_temp;
        int iFlagLP_ApexTimeGet = 0;

        double dt = 0.01;

        double dZ_Max = z_t;
        double tdZ_Max = 0;
        int index = pstRunInfo.m_iTimeIndex;
        int iFirstLanding = pstRunInfo.m_iTimeIndex_FirstLanding;
        for (double t = 0; t < 12; t += dt)
        {
            double SpinX = spinX * System.Math.Exp(-t / SPIN_DECADE_RATE);
            double SpinY = spinY * System.Math.Exp(-t / SPIN_DECADE_RATE);
            double SpinZ = spinZ * System.Math.Exp(-t / SPIN_DECADE_RATE);

            double TotalSpin = System.Math.Sqrt(SpinY * SpinY + SpinZ * SpinZ + SpinX * SpinX);

            // Rows are stored before the step, so row index holds the position at the step's
            // start.
            if (iFlagGetExtraTrj == 1)
            {
                pstOutputParam.m_arrdBallPosition[index, 0] = x_t;
                pstOutputParam.m_arrdBallPosition[index, 1] = y_t;
                pstOutputParam.m_arrdBallPosition[index, 2] = z_t;

                pstOutputParam.m_arrdBallSpin[index, 0] = SpinY;
                pstOutputParam.m_arrdBallSpin[index, 1] = SpinZ;
                pstOutputParam.m_arrdBallSpin[index, 2] = SpinX;
            }
            else
            {
                // Run row 0 is time index iFirstLanding + 1, the carry index.
                pstOutputParam.m_arrdBallPosition_Run[index - iFirstLanding - 1, 0] = x_t;
                pstOutputParam.m_arrdBallPosition_Run[index - iFirstLanding - 1, 1] = y_t;
                pstOutputParam.m_arrdBallPosition_Run[index - iFirstLanding - 1, 2] = z_t;
            }

            // Pressure falls with altitude plus ball height; RO is the vapour mole fraction and
            // RO_temp the ideal-gas density of moist air. Sea level, 15 °C, dry: 101325 × 28.97 /
            // 1000 / 8.31451 / 288.15 ≈ 1.225 kg/m³.
            p = SEA_LEVEL_PRESURE * System.Math.Pow(1 - 2.25577e-5 * (z0 + z_t), 5.25588);
            p_H2O = humid * sat_press;
            RO = p_H2O / p;
            RO_temp = p * (MW_AIR * (1 - RO) + MW_WAT * RO) / 1000 / GAS_CONSTANT_R / tmprt_K;

            vMag = System.Math.Sqrt((vX - vWindX) * (vX - vWindX) + (vY - vWindY) * (vY - vWindY) + (vZ - wZ) * (vZ - wZ));
            // Spin ratio: 300 rad/s at 60 m/s gives 300 × 0.02134 / 60 ≈ 0.107.
            R = TotalSpin * BALL_RADIUS / vMag; ;

            //(2)Compute Cd and Cl.

            double m;
            // First breakpoint above R wins: R = 0.1 matches row 1 (0.0734 ≤ R < 0.1355), so CD =
            // 0.5056 × 0.1 + 0.1748 + 0.015 ≈ 0.240. R of 100 or more matches none and CD keeps
            // the previous step's value.
            for (int k = 0; k < 9; k++)
            {
                if (R < arr_CD_S_P[k])
                {
                    CD = arr_CD_S_A[k] * R + arr_CD_S_B[k] + 0.015;
                    break;
                }
            }

            m = -0.5 * CD * S * RO_temp;
            Fd_Mx = m * vMag * (vX - vWindX);
            Fd_My = m * vMag * (vY - vWindY);
            Fd_Mz = m * vMag * (vZ - wZ);

            // Lift direction is spin × airspeed with spin vector (SpinY, SpinX, SpinZ), so
            // positive backspin on forward flight points it upward.
            fr_X = (SpinX * vZ - SpinZ * (vY - vWindY));
            fr_Y = (SpinZ * (vX - vWindX) - SpinY * vZ);
            fr_Z = (SpinY * (vY - vWindY) - SpinX * (vX - vWindX));

            m = System.Math.Sqrt(fr_X * fr_X + fr_Y * fr_Y + fr_Z * fr_Z);
            // A ball without spin has no lift direction: the lift stays zero.
            if (m > 0)
            {
                fr_X /= m;
                fr_Y /= m;
                fr_Z /= m;
            }

            // R = 0.1 matches row 2 (0.0741 ≤ R < 0.1102), so CL = 0.8393 × 0.1 + 0.0783 + 0.022 ≈
            // 0.184.
            for (int k = 0; k < 11; k++)
            {
                if (R < arr_CL_S_P[k])
                {
                    CL = arr_CL_S_A[k] * R + arr_CL_S_B[k] + 0.022;
                    break;
                }
            }

            m = 0.5 * CL * S * RO_temp * vMag * vMag;
            fr_X = m * fr_X;
            fr_Y = m * fr_Y;
            fr_Z = m * fr_Z;

            Fd_LGHT = -(BALL_MASS * GRAVITY_CONSTANT);

            Fx = Fd_Mx + fr_X;
            Fy = Fd_My + fr_Y;
            Fz = Fd_Mz + fr_Z + Fd_LGHT;

            // Velocity is updated first and the position step uses the new velocity.
            vX = vX + Fx * dt / BALL_MASS;
            vY = vY + Fy * dt / BALL_MASS;
            vZ = vZ + Fz * dt / BALL_MASS;

            // Downrange stretch from backspin, clamped to 1–1.05: 700 rad/s gives 1 + 200/8000 =
            // 1.025. It scales only the Y position step, not vY.
            omgX = 1 + (SpinY - 500) / 8000;
            if (omgX < 1)
                omgX = 1;
            if (omgX > 1.05)
                omgX = 1.05;
            omgY = vY * omgX;

            if (pstRunInfo.m_iIsReversed % 2 == 0)
            {
                x_t = x_t + vX * dt;
                y_t = y_t + omgY * dt;
                z_t = z_t + vZ * dt;
            }
            else
            {
                x_t = x_t - vX * dt;
                y_t = y_t - omgY * dt;
                z_t = z_t + vZ * dt;
            }

            // index + 1 is the row that will hold this position.
            if (z_t > dZ_Max)
            {
                dZ_Max = z_t;
                tdZ_Max = index + 1;
            }

            //역방향 회전 제어
            //역방향으로 날아간 공의 각도를 정방향으로 틀어준다.
            if (vY < 0)
            {
                // Mirroring vX, vY, the wind components and the back and rifle spin keeps the
                // downrange speed positive in the equations while the odd count reverses the
                // position steps; side spin is not mirrored.
                pstRunInfo.m_iIsReversed++;

                spinY = spinY * -1;
                spinX = spinX * -1;
                vX = vX * -1;
                vY = vY * -1;
                vWindX = vWindX * -1;
                vWindY = vWindY * -1;
                if (pstRunInfo.m_dWindDirection < 0)
                    pstRunInfo.m_dWindDirection = pstRunInfo.m_dWindDirection + 180;
                else
                    pstRunInfo.m_dWindDirection = pstRunInfo.m_dWindDirection - 180;
            }

            // Landing is the centre 1 cm below resting height, z < 0.01134 m; the flag records
            // only the first crossing.
            if (z_t < BALL_RADIUS - 0.01)
            {
                double diff = System.Math.Sqrt((x_t - pstRunInfo.m_dBallPositionX) * (x_t - pstRunInfo.m_dBallPositionX)
                     + (y_t - pstRunInfo.m_dBallPositionY) * (y_t - pstRunInfo.m_dBallPositionY));

                if (iFlagLP_ApexTimeGet == 0)
                {
                    iFlagLP_ApexTimeGet = 1;
                    pstRunInfo.m_dLandVel = System.Math.Sqrt(vX * vX + vY * vY + vZ * vZ);
                    // Negated so a descending ball gives a positive angle in degrees; 1e-9 keeps
                    // vY = 0 from dividing by zero.
                    pstRunInfo.m_dLandAngle = -(System.Math.Atan(vZ / (vY + 0.000000001)) * 180 / PHI);
                    pstRunInfo.m_dLandSpin = SpinY;
                    pstRunInfo.m_dLandDirection = (System.Math.Atan(vX / (vY + 0.000000001))) * 180 / PHI;
                    pstRunInfo.m_dApexHeight = dZ_Max;
                    pstRunInfo.m_dBallPositionX = x_t;
                    pstRunInfo.m_dBallPositionY = y_t;
                    pstRunInfo.m_dBallPositionZ = z_t;
                    pstRunInfo.m_dBackSpin_RAD = SpinY;
                    pstRunInfo.m_dSideSpin_RAD = SpinZ;
                    pstRunInfo.m_dRifleSpin_RAD = SpinX;
                    pstRunInfo.m_iTimeIndex = index + 1;

                    if (iFlagGetExtraTrj != 0)
                    {
                        pstOutputParam.m_dCarry = System.Math.Sqrt(x_t * x_t + y_t * y_t);
                        pstOutputParam.m_dApexHeight = dZ_Max;
                        // Landing found at index 349 gives 3.49 s and carry index 350.
                        pstOutputParam.m_dCarryTime = index / 100.0;
                        pstOutputParam.m_iIndex_Carry = (index + 1);
                        pstOutputParam.m_dSide = x_t;
                        pstOutputParam.m_dDistDirectionOfTargetLine = y_t;
                        pstOutputParam.m_dLandDirection = (System.Math.Atan(vX / (vY + 0.000000001))) * 180 / PHI;
                        pstOutputParam.m_dLandVel = pstRunInfo.m_dLandVel;
                        pstOutputParam.m_dLandingSpinRPM = SpinY;
                        pstOutputParam.m_dLandAngle = pstRunInfo.m_dLandAngle;
                        pstOutputParam.m_iIndex_Apex = (int)tdZ_Max;
                        pstRunInfo.m_iTimeIndex_FirstLanding = index;
                    }
                    else
                    {
                        // Hops end at landing so LP_BALL_BOUNCE2 can relaunch.
                        return 0;
                    }
                }
            }

            if (z_t < -50)
            {
                pstOutputParam.m_iIndex_Under_50m_Stop = index + 1;
                break;
            }

            index++;
        }
        return 0;
    }

    /// <summary>
    /// Turns the landing state into the next launch with fitted linear rules in the scaled
    /// horizontal and vertical speeds and backspin, one fit for hardness 3 and another for the
    /// rest. Rebounds weaken with each bounce, vertical rebounds from flat landings are capped
    /// toward the mirrored angle, and a negative launch angle reverses direction.
    /// </summary>
    private int LP_BALL_BOUNCE2(ref stLPBT_Run_Info pstRunInfo)
    {
        pstRunInfo.m_iBounceNum++;
        double vel;
        vel = pstRunInfo.m_dLandVel;
        double velX, velY;
        double backSpin = pstRunInfo.m_dLandSpin;

        // velY is negative for a descending ball; dividing by BALL_RADIUS puts speeds on the scale
        // of backspin.
        velX = vel * System.Math.Cos(pstRunInfo.m_dLandAngle * PHI / 180.0);
        velY = -vel * System.Math.Sin(pstRunInfo.m_dLandAngle * PHI / 180.0);

        // Scale to Dimenssionless Variable
        velX /= BALL_RADIUS;
        velY /= BALL_RADIUS;

        double a, b, c;
        
        // In both branches the sign of a mix of speeds and backspin chooses between two regimes.
        if (pstRunInfo.m_dGreenHardness == 3f)
        {
            if ((0.891 * velX + 0.763 * velY + backSpin - 600) < 0.0)
            {
                a = 0.536 * velX - 0.004 * velY - 0.205 * backSpin - 111.00 * (velX * BALL_RADIUS / 13.0);
                b = 0.144 * velX - 0.407 * velY - 0.027 * backSpin + 23.7 * (velX * BALL_RADIUS / 13.0);
                c = -0.524 * velX + 0.091 * velY + 0.318 * backSpin - 39.4;
            }
            else
            {
                a = 0.674 * velX + 0.107 * velY - 0.005 * backSpin - 154.00 * (velX * BALL_RADIUS / 13.0);
                b = 0.103 * velX - 0.39 * velY + 0.017 * backSpin + 25.00 * (velX * BALL_RADIUS / 13.0);
                c = -0.153 * velX + 0.277 * velY + 1.01 * backSpin - 267;
            }
        }
        else
        {
            if (0.377 * velX + 2.25 * velY + backSpin + 485 < 0.0)
            {
                a = 0.326 * velX + 0.222 * velY - 0.213 * backSpin + 175.0 * (velX * BALL_RADIUS / 13.0);
                b = 0.185 * velX - 0.008 * velY - 0.076 * backSpin + 90.4 * (velX * BALL_RADIUS / 13.0);
                c = -0.333 * velX - 0.147 * velY + 0.224 * backSpin - 171.0;
            }
            else
            {
                a = 0.606 * velX + 0.649 * velY - 0.007 * backSpin + 117.0 * (velX * BALL_RADIUS / 13.0);
                b = 0.146 * velX - 0.089 * velY - 0.006 * backSpin + 49.3 * (velX * BALL_RADIUS / 13.0);
                c = -0.192 * velX + 1.01 * velY + 0.887 * backSpin + 35.0;
            }

            // Hardness 1 weakens both rebound speeds and pushes the new spin further negative or
            // less positive; hardness 2 uses the fit as is.
            if (pstRunInfo.m_dGreenHardness == 1f)
            {
                a *= 0.7;
                b *= 0.8;
                if (c < 0.0)
                    c *= 1.2;
                else
                    c *= 0.8;
            }
        }

        a *= BALL_RADIUS;
        b *= BALL_RADIUS;

        // 0.9 after the first bounce, 0.8 after the second, reaching the 0.2 floor at the eighth.
        double coef = (1 - pstRunInfo.m_iBounceNum * 0.1);
        if (coef < 0.2)
            coef = 0.2;

        a *= coef;
        b *= coef;


        // Below 30 degrees, b is pulled toward a2, the vertical speed that mirrors the landing
        // angle: a 15 degree landing keeps half of the excess.
        if (pstRunInfo.m_dLandAngle < SPIN_DECADE_RATE)
        {
            velX *= BALL_RADIUS;
            velY *= BALL_RADIUS;
            double a2 = -velY * (a / velX);
            if (b > a2)
            {
                b = a2 + (b - a2) * (pstRunInfo.m_dLandAngle / SPIN_DECADE_RATE);
            }
        }


        // new_bs is negative for topspin, so launch speed grows by 0.2 × |new_bs| and the angle is
        // taken against a larger horizontal term.
        if (backSpin < 0.0)
        {
            double new_bs = backSpin * BALL_RADIUS;
            double v_mag = System.Math.Sqrt(a * a + b * b);
            pstRunInfo.m_dLaunchVel = v_mag - new_bs * 0.2;
            pstRunInfo.m_dLaunchAngle = (System.Math.Atan(b / (a - new_bs + 0.000000001))) * 180 / PHI;
        }
        else
        {
            pstRunInfo.m_dLaunchVel = System.Math.Sqrt(a * a + b * b);
            pstRunInfo.m_dLaunchAngle = System.Math.Atan(b / (a + 0.000000001)) * 180 / PHI;
        }

        pstRunInfo.m_dBackSpin_RAD = c;
        // Side spin of 100 rad/s becomes 60, turning the heading below by 60 / 300 = 0.2 degrees.
        pstRunInfo.m_dSideSpin_RAD *= 0.6;
        pstRunInfo.m_dRifleSpin_RAD *= 0.6;

        pstRunInfo.m_dLaunchDirection = pstRunInfo.m_dLandDirection - pstRunInfo.m_dSideSpin_RAD / 300;

        // A backward rebound is mirrored like a reversal in flight and counted in m_iIsReversed.
        if (pstRunInfo.m_dLaunchAngle < 0)
        {
            pstRunInfo.m_iIsReversed++;
            pstRunInfo.m_dLaunchAngle *= -1;
            pstRunInfo.m_dBackSpin_RAD *= -1;
            pstRunInfo.m_dRifleSpin_RAD *= -1;
            if (pstRunInfo.m_dWindDirection < 0)
                pstRunInfo.m_dWindDirection = pstRunInfo.m_dWindDirection + 180;
            else
                pstRunInfo.m_dWindDirection = pstRunInfo.m_dWindDirection - 180;
        }

        return 0;
    }

    // CD / Coef_drag Table in Static Condition
    double[] arr_CD_S_P = new double[] { 0.0734, 0.1355, 0.2215, 0.3050, 0.4203, 0.538, 0.7411, 1.0462, 100.00 };
    /// <summary>
    /// Row k covers spin ratios from P[k-1] up to but not including P[k].
    /// </summary>
    double[] arr_CD_S_A = new double[] { 0.5338, 0.5056, 0.4791, 0.4287, 0.4284, 0.3178, 0.1615, 0.0783, 0.0401 };
    double[] arr_CD_S_B = new double[] { 0.1727, 0.1748, 0.1784, 0.1895, 0.1896, 0.2361, 0.3202, 0.3818, 0.4219 };

    // CL / Coef_lift Table in Static Condition
    double[] arr_CL_S_P = new double[] { 0.0488, 0.0741, 0.1102, 0.1532, 0.2130, 0.2711, 0.3451, 0.4298, 0.5846, 0.8130, 100.00 };
    double[] arr_CL_S_A = new double[] { 1.0069, 1.0229, 0.8393, 0.8023, 0.7559, 0.6093, 0.5297, 0.4852, 0.2616, 0.1729, 0.1041 };
    double[] arr_CL_S_B = new double[] { 0.0655, 0.0647, 0.0783, 0.0824, 0.0895, 0.1207, 0.1423, 0.1576, 0.2538, 0.3056, 0.3615 };

    /// <summary>
    /// Returns the range-check code, or 0 after running flight, up to 20 hops and the roll into the
    /// caller-allocated arrays of pstOutputParam.
    /// </summary>
    public int LPBT_BALL_TRAJECTORY(ref stLPBT_INPUT2 pstTrajectoryParam, ref stLPBT_OUTPUT2 pstOutputParam)
    {
        int iFlag = LP_BALL_TRAJECTORY_CHECK_INITIAL_PARAM(ref pstTrajectoryParam);
        if(iFlag != 0){
            return iFlag;
        }

        stLPBT_Run_Info pstRunInfo;
        pstRunInfo = new stLPBT_Run_Info();

        pstRunInfo.m_dLaunchVel = pstTrajectoryParam.m_dBallVel;
        pstRunInfo.m_dLaunchAngle = pstTrajectoryParam.m_dLaunchAngle;
        pstRunInfo.m_dLaunchDirection = pstTrajectoryParam.m_dLaunchDirection;
        // rpm to rad/s: 3000 × 3.141592 / 30 ≈ 314.16.
        pstRunInfo.m_dBackSpin_RAD = pstTrajectoryParam.m_dBackSpin * PHI / SPIN_DECADE_RATE;
        pstRunInfo.m_dSideSpin_RAD = pstTrajectoryParam.m_dSideSpin * PHI / SPIN_DECADE_RATE;
        pstRunInfo.m_dRifleSpin_RAD = pstTrajectoryParam.m_dRifleSpin * PHI / SPIN_DECADE_RATE;
        pstRunInfo.m_dWindSpeed = pstTrajectoryParam.m_dWindSpeed;
        pstRunInfo.m_dWindDirection = pstTrajectoryParam.m_dWindDirection;
        pstRunInfo.m_dTemperature = pstTrajectoryParam.m_dTemperature;
        pstRunInfo.m_dHumidRate = pstTrajectoryParam.m_dHumidRate;
        pstRunInfo.m_dAltitude = pstTrajectoryParam.m_dAltitude;
        pstRunInfo.m_dGreenHardness = pstTrajectoryParam.m_dGreenHardness;
        pstRunInfo.m_dGreenSpeed = pstTrajectoryParam.m_dGreenSpeed;
        pstRunInfo.m_iClubType = (int)pstTrajectoryParam.m_dReserved[0];
        pstRunInfo.m_iBounceNum = 0;
        pstRunInfo.m_dBallPositionX = 0;
        pstRunInfo.m_dBallPositionY = 0;
        pstRunInfo.m_iTimeIndex = 0;
        pstRunInfo.m_iTimeIndex_FirstLanding = 0;
        pstRunInfo.m_iIsReversed = 0;

        // A level or downward ground shot starts by bouncing, treating the launch as a landing at
        // the negated angle.
        if ((pstRunInfo.m_dLaunchAngle <= 0.0f) && (pstRunInfo.m_iClubType != 1))
        {
            pstRunInfo.m_dLandVel = pstTrajectoryParam.m_dBallVel;
            pstRunInfo.m_dLandAngle = -pstTrajectoryParam.m_dLaunchAngle;
            pstRunInfo.m_dLandSpin = pstTrajectoryParam.m_dBackSpin * PHI / SPIN_DECADE_RATE;
            pstRunInfo.m_dLandDirection = pstTrajectoryParam.m_dLaunchDirection;
            LP_BALL_BOUNCE2(ref pstRunInfo);
            LP_BALL_FLIGHT(ref pstRunInfo, ref pstOutputParam, 1);
        }
        else
        {
            LP_BALL_FLIGHT(ref pstRunInfo, ref pstOutputParam, 1);
        }

        int cnt;
        double d_z_max;
        for (cnt = 0; cnt < 20; cnt++)
        {
            LP_BALL_BOUNCE2(ref pstRunInfo);
            LP_BALL_FLIGHT(ref pstRunInfo, ref pstOutputParam, 0);

            d_z_max = pstRunInfo.m_dApexHeight;

            // Stops once a hop peaks under BALL_RADIUS plus 5 mm. If all 20 hops peak higher, the
            // bounce outputs stay unwritten and the roll starts from the last landing.
            if (d_z_max < 0.026340000000000002)
            {
                pstOutputParam.m_iBounceNum = cnt + 1;
                pstOutputParam.m_dBounceTime = (pstRunInfo.m_iTimeIndex / 100.0) - pstOutputParam.m_dCarryTime;
                pstOutputParam.m_dBounceDistance = System.Math.Sqrt((pstRunInfo.m_dBallPositionX - pstOutputParam.m_dSide) * (pstRunInfo.m_dBallPositionX - pstOutputParam.m_dSide)
                    + (pstRunInfo.m_dBallPositionY - pstOutputParam.m_dDistDirectionOfTargetLine) * (pstRunInfo.m_dBallPositionY - pstOutputParam.m_dDistDirectionOfTargetLine));
                break;
            }
        }

        // Runs whether or not bouncing settled.
        LP_BALL_ROLL(ref pstRunInfo, ref pstOutputParam);
        return 0;
    }

    /// <summary>
    /// Tests each field in order and returns the first failure's code, -1 for speed through -14 for
    /// club type, else 0. Speed must exceed 0; all other bounds are inclusive.
    /// </summary>
    private int LP_BALL_TRAJECTORY_CHECK_INITIAL_PARAM(ref stLPBT_INPUT2 pstInputParam)
    {
        if (pstInputParam.m_dBallVel <= 0.0 || pstInputParam.m_dBallVel > 100.0 )
            return -1;
        if (pstInputParam.m_dLaunchAngle < -20 || pstInputParam.m_dLaunchAngle > 90)
            return -2;
        if (pstInputParam.m_dLaunchDirection < -90 || pstInputParam.m_dLaunchDirection > 90)
            return -3;
        if (pstInputParam.m_dBackSpin < -20000 || pstInputParam.m_dBackSpin > 20000)
            return -4;
        if (pstInputParam.m_dSideSpin < -20000 || pstInputParam.m_dSideSpin > 20000)
            return -5;
        if (pstInputParam.m_dRifleSpin < -20000 || pstInputParam.m_dRifleSpin > 20000)
            return -6;
        if (pstInputParam.m_dWindSpeed < 0 || pstInputParam.m_dWindSpeed > 50)
            return -7;
        if (pstInputParam.m_dWindDirection < -180 || pstInputParam.m_dWindDirection > 180)
            return -8;
        if (pstInputParam.m_dTemperature < -50 || pstInputParam.m_dTemperature > 50)
            return -9;
        if (pstInputParam.m_dHumidRate < 0 || pstInputParam.m_dHumidRate > 100)
            return -10;
        if (pstInputParam.m_dAltitude < -100 || pstInputParam.m_dAltitude > 10000)
            return -11;
        if (pstInputParam.m_dGreenHardness < 1 || pstInputParam.m_dGreenHardness > 3)
            return -12;
        if (pstInputParam.m_dGreenSpeed < 0 || pstInputParam.m_dGreenSpeed > 20)
            return -13;
        if (pstInputParam.m_dReserved[0] < 1.0f || pstInputParam.m_dReserved[0] > 3)
            return -14;

        return 0;
    }


    /// <summary>
    /// Alternative bounce: turns the impact by an angle H growing with speed and steepness, applies
    /// a normal coefficient C and a tangential spin rule, and sets only launch speed, angle and
    /// backspin.
    /// </summary>
    private int LP_BALL_BOUNCE(ref stLPBT_Run_Info pstRunInfo)
    {

        double vel = pstRunInfo.m_dLandVel;
        double carr_ang = 90 - pstRunInfo.m_dLandAngle;
        double spin = pstRunInfo.m_dLandSpin;
        double Kground = 1 - 0.11 * (pstRunInfo.m_dGreenHardness - 2);
        // Kground is 1.11, 1 and 0.89 for hardness 1, 2, 3; 18.6 m/s at 44.4 degrees from vertical
        // on hardness 2 gives H = 15.4 degrees.
        double H = 15.4 * (vel / 18.6) * (carr_ang / 44.4);
        H = H * Kground;

        double vX = vel * System.Math.Sin(carr_ang * PHI / 180.0);
        double vY = vel * System.Math.Cos(carr_ang * PHI / 180.0);
        double wX = vX * System.Math.Sin(H * PHI / 180.0) + vY * System.Math.Cos(H * PHI / 180.0);
        double C;

        // The quadratic gives about 0.121 at wX = 20, so switching to 0.12 is nearly continuous.
        if (wX <= 20)
            C = 0.510 - 0.037500 * wX + 0.000903 * wX * wX;
        else
            C = 0.120;


        double vx_t, vy_t, v;
        double angle_temp = (carr_ang - H) * PHI / 180.0;
        // 0.7142857 is 5/7 and 0.0060971 is 2/7 of BALL_RADIUS: 5/7 of vel·sin(angle_temp) less
        // 2/7 of the spin's surface speed.
        double temp_v = 0.7142857142857143*vel * System.Math.Sin(angle_temp) - 0.006097142857142857 * spin;
        v = C * vel * System.Math.Cos(angle_temp);
        vx_t = temp_v * System.Math.Cos(H * PHI / 180) - v * System.Math.Sin(H * PHI / 180);
        vy_t = temp_v * System.Math.Sin(H * PHI / 180) + v * System.Math.Cos(H * PHI / 180);
        double omg_x = temp_v / BALL_RADIUS;  //BALL_RADIUS = 2.134 cm  //Dimensional Variable -> Normalize

        //Get the Values for Post Bounce To Normal Tee_Height
        pstRunInfo.m_dLaunchVel = System.Math.Sqrt(vx_t * vx_t + vy_t * vy_t);
        pstRunInfo.m_dLaunchAngle = System.Math.Atan(vy_t / (vx_t + 0.000000001)) * 180 / PHI;

        if (pstRunInfo.m_dLaunchAngle < 0)
            pstRunInfo.m_dLaunchAngle = 90 - pstRunInfo.m_dLaunchAngle;

        pstRunInfo.m_dBackSpin_RAD = omg_x;
        return 0;
    }
}
