/*
 * Runs one test call into the native ball-trajectory library when the component starts, using a
 * fixed shot of 50.2 m/s at a 15.7° launch and 11.5° side angle with no spin and no wind. The two
 * nested structs mirror the library's input and output memory layouts field for field, so the
 * marshaler can copy them across the call. Start fills the input, hands both structs over by
 * reference, and the library writes its results into the output.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using System;
using System.Net.Sockets;

////////////////////////////////////////////////
public class DllTest : MonoBehaviour
{
    /// <summary>
    /// Both structs go by reference with the stdcall convention, so the library reads the input and
    /// fills the output in place; the int it returns is its status, which Start does not check.
    /// </summary>
    [DllImport("SwingTrajectory.dll", EntryPoint = "LP_BALL_TRAJECTORY", CallingConvention = CallingConvention.StdCall)]
    public static extern int LP_BALL_TRAJECTORY(ref stLPBT_INPUT input, ref stLPBT_OUTPUT output);

    void Start()
    {
        stLPBT_INPUT input = new stLPBT_INPUT();
        input.m_dBallVel = 50.2;
        input.m_dBallLaunchAngle = 15.7;
        input.m_dBallSideAngle = 11.5;
        input.m_dBackSpin = 0;
        input.m_dSideSpin = 0;
        input.m_dRifleSpin = 0;
        input.m_dGreenFirmness = 3;
        input.m_dWindSpeed = 0;
        input.m_dWindDirection = 0;
        input.m_dTemperature = 15;
        input.m_dHumidRate = 20;
        input.m_dAltitude = 5;
        // The array is allocated with exactly 10 elements to match the SizeConst of 10 on this
        // field, because the marshaler copies it as an inline block of that fixed size.
        input.m_dReserved = new double[10];
        input.m_dReserved[0] = -1;

        stLPBT_OUTPUT output = new stLPBT_OUTPUT();
        LP_BALL_TRAJECTORY(ref input, ref output);
    }

    /// <summary>
    /// Fields are laid out in declaration order, which is the default sequential layout for
    /// structs, and the native side reads them by that position. Reordering them, even to match the
    /// order of the assignments in Start, would shift every value after the change.
    /// </summary>
    public struct stLPBT_INPUT
    {
        public double m_dBallVel;          //m/s
        public double m_dBallLaunchAngle;  //degree
        public double m_dBallSideAngle;    //degree
        public double m_dBackSpin;         //rpm
        public double m_dSideSpin;         //rpm
        public double m_dRifleSpin;        //rpm
        public double m_dWindSpeed;        //m/s
        public double m_dWindDirection;    //degree
        public double m_dTemperature;      //celsius
        public double m_dHumidRate;        //%
        public double m_dAltitude;         // (MSL) m
        public double m_dGreenFirmness;    // Green면 딱딱한 정도
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public double[] m_dReserved;       //reserved
    }

    /// <summary>
    /// The output layout is also positional. m_arrdBallPosition holds up to 3600 doubles as X, Y, Z
    /// triples, so at most 1200 points; m_iAvailableTrajCount says how many are valid.
    /// m_arrdBallPosition_Run holds 3000 doubles, so 1000 run points, and the bounce and rolling
    /// indices point into it.
    /// </summary>
    public struct stLPBT_OUTPUT
    {
        public Int32 m_iAvailableTrajCount;  // 궤적 유효 포인트 수
        public Int32 m_iLandingOnGroundIndex;  //공이 지면에 접하는 순간 (Carry로 간주)에 해당하는 궤적 인덱스

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3600)]
        public double[] m_arrdBallPosition; //궤적 좌표 X, Y, Z

        // 공 정보
        public double m_dCarry;              //(m) Carry
        public double m_dApexHeight;         // (m) 최고점
        public double m_dFlightTime;         // (s) 체공시간
        public double m_dLandAngle;          // (degree) 낙하각
        public double m_dLandVel;            // (m/s) 낙하구간

        public double m_dLandDirection;      // (degree) 낙하방향
        public double m_dLandingSpinRPM;     // (RPM) 낙하시 backspin각
        public double m_dSide;               // (m) Side
        public double m_dDistDirectionOfTargetLine;  // 타겟 라인센터에서 보았을 때의 편각 (타겟라인이 북쪽으로 향해 있을 때를 기준) (degree)
        public double m_dSideTotal;          // (m) Side Total

        public double m_dLandX;              // 충격시의 X위치
        public double m_dLandY;              // 충격시의 Y위치
        public double m_dLandZ;              // 충격시의 Z위치
        public double m_dLandVx;             // 충격직전 속도 X성분의 값
        public double m_dLandVy;             // 충격직전 속도 Y성분의 값
        public double m_dLandVz;             // 충격직전 속도 Z성분의 값

        // 공이 지면튕김 및 굴러간 정보
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3000)]
        public double[]  m_arrdBallPosition_Run;   // 궤적 좌표 X, Y, Z
        public Int32 m_iBounceNum;         // 볼의 지면 튕김 횟수
        public Int32 m_iRollingStartIndex; // 굴림 궤적의 시작 인덱스
        public Int32 m_iRollingStopIndex;  // 굴림 궤적의 종료 인덱스

        public double m_dBounceTime;       // 지면 튕김 소요시간(낙하 지면 충돌 후 Rolling 까지) (s)
        public double m_dRollingTime;      // 볼이 굴러가는 시간(s)
        public double m_dRunTime;          // 볼이 굴러감에 따른 소요시간(바운드 후 정지까지 총 소요시간) (s)
        public double m_dRunDistance;      // 볼이 지면에 한번 떨어진 후 이동거리 (m) 지면 첫번 충격 후의 궤적의 길이 (Slope 및 Bounce Effect)
        public double m_dTotalDistance;    // (m) Total              
    }
}
