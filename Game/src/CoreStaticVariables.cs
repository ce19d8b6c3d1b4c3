/*
 * Declares the shared enums, structs and one callback interface that other components use to pass
 * game state, camera choice, club, shot shape, units and language to each other; nothing here has
 * behavior of its own. The stLPBT structs mirror the input and output records of the native
 * ball-flight library. C# structs are laid out sequentially by default, so their field order and
 * fixed array sizes set the memory layout that marshaling relies on. Most enums end in NUM, whose
 * value equals the count of the members before it and can size arrays indexed by that enum.
 * st_Physic and st_LaunchInfo hold Unity-side launch and surface settings.
 */
using UnityEngine;

/// <summary>
/// READY is pinned to 0, so a field of this type that is never assigned reads as READY.
/// </summary>
public enum ENUM_GAMESTATUS
{
    READY = 0,  //준비상태
    STANDBY,    //스탠바이
    LAUNCH      //쏜 볼
}

/// <summary>
/// WAIT is the first member and therefore the default value, which is how a new field starts in
/// this state without explicit setup.
/// </summary>
public enum ENUM_SWING_STATUS
{
    WAIT,   //기다림. 초기에는 항상 이 상태
    READY,  //준비됨. 레디 모션 시작
    SHOT,   //샷발사. 샷했으니 
    SWING_READY,
    SWING_BALL_FLIGHT_DONE,
    SWING_UPDATE_DONE,
};

/// <summary>
/// NUM is 1, the count of animation kinds, which here is only Analyzer.
/// </summary>
public enum E_ANIMATION
{
    Analyzer,
    NUM
}

/// <summary>
/// The members run from 0 to 3 in declaration order and NUM is 4, so reordering them changes any
/// stored or indexed values.
/// </summary>
public enum E_CAM_RESULT
{
    E_ONGREEN_HALFLOOK,      //그린위에서\바라보는모습
    E_ONGREEN_LOOK_AFTER_HALF,      //그린위에서\바라보는모습
    E_ONGREEN_LOOK_HOLELOOK,     //그린위에서\볼이들어간홀컵바라보는모습
    E_STARTLOOK,
    NUM
}

/// <summary>
/// Values run from E_START_TEE at 0 to E_GOODBIRDHIGH_FOLLOW at 9, leaving NUM at 10; new modes go
/// before NUM to keep that count right.
/// </summary>
public enum E_CAM_TYPE
{
    E_START_TEE,    //티에 있을 때
    E_BIRD_FOLLOW,  //드론 스윙
    E_TOP_FOLLOW,   //탑 스윙
    E_GAME_TEE,     //게임 임팩트 순간 티잉에
    E_START_LOOK,   //게임 시작. 내가 겨냥하는 곳 보여 주는 카메라
    E_START_FIXLOOK, //고정 높이로 내가 겨냥하는 곳 보여 주는 카메라
    E_HOLE_LOOK,    //볼이 들어간 홀컵 바라보는 모습
    E_LOOK_AND_FOLLOW,
    E_GOODBIRD_FOLLOW,
    E_GOODBIRDHIGH_FOLLOW,
    NUM
}

/// <summary>
/// Sixteen clubs are numbered from E_Driver at 0 to E_SW at 15; there is no NUM member, so a count
/// must come from the enum type itself.
/// </summary>
public enum E_CLUB
{
    E_Driver = 0,
    E_3wood, //3번우드
    E_5wood, // 5번우드
    E_7wood, //7번우드
    E_3Hybrid, //3번하이브리드
    E_5Hybrid, //5번하이브리드
    E_3iron,
    E_4iron,
    E_5iron,
    E_6iron,
    E_7iron,
    E_8iron,
    E_9iron,
    E_PW,
    E_AW,
    E_SW,
}

/// <summary>
/// NONE comes last with value 4, so an unassigned field holds E_PERPECT rather than NONE, and NONE
/// must be set explicitly.
/// </summary>
public enum E_DRIVESHOTRESULT
{
    E_PERPECT,
    E_BEST,
    E_GOOD,
    E_NOTBAD,
    NONE
}

public enum E_FLIGHT //볼이 날아간 궤적에 따라서 결과가 바뀐다
{
    STRAIGHT, //直진
    DRAW,     //끌어 치기
    FADE,     //밀어 치기
    PUSH,
    PUSH_SLICE,   //오른쪽으로 밀어치면서 휘는
    PUSH_HOOK,    //오른쪽으로 밀어치면서 왼쪽으로 쏠릴때
    PULL,
    PULL_SLICE,  //왼쪽으로 끌어치면서 오른쪽으로 쏠릴때
    PULL_HOOK,  //왼쪽으로 끌어치면서 휘는
    SLICE,
    HOOK,
    /// <summary>
    /// NUM is 11, the number of shot shapes from STRAIGHT through HOOK.
    /// </summary>
    NUM,
};

public enum E_GENDER_TYPE
{
    MAN = 0,
    WOMAN
}
public enum E_LANGUAGE
{
    KR = 0,
    EN,
    CN
}

/// <summary>
/// Members 0 to 5 can index a six-slot launch record sized by NUM.
/// </summary>
public enum E_LAUNCHDATA
{
    AZIMUTH,
    INCLINE,
    SPEED,
    SIDE_SPIN,
    BACK_SPIN,
    RIFLE_SPIN,
    NUM
}

public enum E_LanguageText
{
    DISTANCE,
    CARRY,
    SPEED,
}

public enum E_PARTICLECOLLISION
{
    E_GROUND,
    NUM,
}

public enum E_PARTICLETAIL
{
    E_SPARK,
    E_FIRE,
    NUM,
}
public enum E_PLATFORM
{
    SWING_EZ,
    V_TRACK
} //PlatForm 종류

/// <summary>
/// Each member carries its distance as its value, so casting to int gives 10 to 50 directly.
/// </summary>
public enum E_SHORT_DIST
{
    NONE = 0,
    M_10 = 10,
    M_20 = 20,
    M_30 = 30,
    M_40 = 40,
    M_50 = 50,

    /// <summary>
    /// NUM follows M_50 and so takes 51; unlike NUM elsewhere, it is not a member count.
    /// </summary>
    NUM,
}

/// <summary>
/// Values run from BackSpin at 0 to Apex at 12, and there is no NUM member.
/// </summary>
public enum E_STRING_TO_DATA
{
    BackSpin,
    BallSpeed,
    LaunchAngle,
    LaunchDirection,
    RifleSpin,
    SideSpin,
    SpinAxis,
    TotalSpin,
    Carry,
    ClubSpeed,
    FaceAngle,
    TotalDistance,
    Apex,
} //프로 애널라이저 소켓 데이터

public enum E_TARGET_DIST
{
    M_50,
    M_100,
    M_150,
    M_200,
    M_250,
    NUM
}

/// <summary>
/// E_UNIT and E_UNIT_TYPES name overlapping units in different orders, so their numbers do not
/// match: casting E_UNIT.E_Meter (0) to E_UNIT_TYPES yields RPM, not Meter (7).
/// </summary>
public enum E_UNIT
{
    E_Meter,            //m단위
    E_Yard,             //야드단위
    E_MeterPerS,
    E_Degree,
    E_Rpm,           //RPM
    E_MilePerH,      //MilePerHour
    E_KilPerH,      //KilloMeterHour
    E_RPMHOR,
    E_Feet,

}

/// <summary>
/// NUM is 2, covering just the two distance units.
/// </summary>
public enum E_UNIT_TYPE
{
    Meter,      //미터
    Yard,       //발(야드 단위)

    NUM
}

public enum E_UNIT_TYPES
{
    RPM,
    MilesPerHour,
    MeterPerSecond,
    KiloMeterPerHour,
    Degree,  //AngleType/
    RPMHorizontal,
    //'발'에 해당하는 단위
    Yard,   //dist type
    Meter,
    Feet

}


/// <summary>
/// Implementers expose a single parameterless hook that a caller can invoke without knowing the
/// concrete type.
/// </summary>
public interface ICallback
{
    void CallBack();
}

/// <summary>
/// Only green and tee areas are listed, and e_green is 0 and therefore the default.
/// </summary>
public enum e_ground_area
{
    e_green,
    e_tee,
}

/// <summary>
/// Fields are sequential: 13 doubles followed by 10 inline reserved doubles, 184 bytes in all when
/// marshaled. Adding, removing or reordering fields therefore breaks the match with the library's
/// layout.
/// </summary>
public struct stLPBT_INPUT
{
    public double m_dBallVel;               //공의 속도 (m/s)
    public double m_dLaunchAngle;           //수직 발사각 (deg.) - 수평면 기준
    public double m_dLaunchDirection;       //수평 발사각 (deg.) - target line 기준
    public double m_dBackSpin;              //backspin 속도. RPM
    public double m_dSideSpin;              //Side Spin 속도. RPM
    public double m_dRifleSpin;             //Rifle Spin 속도 RPM
    public double m_dWindSpeed;             //Wind 속도 (0~10 m/s)
    public double m_dWindDirection;         //바람의 방향.
    public double m_dTemperature;           //온도
    public double m_dHumidRate;             //습도
    public double m_dAltitude;              //고도
    public double m_dGreenHardness;         //그린 경도
    public double m_dGreenSpeed;            //그린 스피드 
    /// <summary>
    /// ByValArray with SizeConst fixes 10 inline slots in the marshaled layout; a default struct
    /// leaves this array null, as with every array field here.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 10)]
    public double[] m_dReserved;            //예약어. (사용하지 않음)
}   // DLL input 구조체
/// <summary>
/// This has the same fields, order and sizes as stLPBT_INPUT, so both share one marshaled layout
/// and values can be copied field by field.
/// </summary>
public struct stLPBT_INPUT2
{
    public double m_dBallVel;               //공의 속도 (m/s)
    public double m_dLaunchAngle;           //수직 발사각 (deg.) - 수평면 기준
    public double m_dLaunchDirection;       //수평 발사각 (deg.) - target line 기준
    public double m_dBackSpin;              //backspin 속도. RPM
    public double m_dSideSpin;              //Side Spin 속도. RPM
    public double m_dRifleSpin;             //Rifle Spin 속도 RPM
    public double m_dWindSpeed;             //Wind 속도 (0~10 m/s)
    public double m_dWindDirection;         //바람의 방향.
    public double m_dTemperature;           //온도
    public double m_dHumidRate;             //습도
    public double m_dAltitude;              //고도
    public double m_dGreenHardness;         //그린 경도
    public double m_dGreenSpeed;            //그린 스피드 
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 10)]
    public double[] m_dReserved;            //예약어. (사용하지 않음)
}   // DLL input 구조체


/// <summary>
/// The fixed arrays make this record large: 3600 + 3600 + 7500 floats, or 58,800 bytes of plot
/// data, on top of the scalar fields.
/// </summary>
public struct stLPBT_OUTPUT
{
    public double m_dCarry;                 //Carry  (m)
    public double m_dTotalDistance;         //total_distance (m)
    public double m_dApexHeight;            //최고 높이	(m)
    public double m_dCarryTime;             //공기 중에 머무른 시간 (s)
    public double m_dTotalTime;             //Start부터 End까지 걸린 시간 (s)
    public double m_dLandAngle;             //도착시 각도
    public double m_dLandVel;               //도착시 속도
    public double m_dLandDirection;         //도착 방향
    public double m_dLandingSpinRPM;        // 착지시 스핀
    public double m_dSide;                  //Side (m)
    public double m_dSideTotal;             //Side Total (m)
    public double m_dDistDirectionOfTargetLine; //Target Line에 수직 방향으로의 이동 거리 (좌(-)/우(+)\) //공이 날아 가면서 옆으로 날아 갈 때.
    public int m_iBounceNum;    //바운스를 한 횟수
    public double m_dBounceTime;    //바운스를 하는 시간
    public double m_dBounceDistance; //바운스를 하면서 옆으로 날아간 거리
    public double m_dRollingTime;   //바운스 이후 다음 바운스 까지의 시간
    public double m_dRollingDistance;   //바운스를 이용하여 이동 한 거리
    public double m_dRunTime;       //   정지 전 구르기 시간
    public double m_dRunDistance;   //   정지 전 구르기 거리
    /// <summary>
    /// The index fields further down are positions within these flat float arrays, not distances.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 3600)]
    public float[] m_arrdBallPosition;      //Flight Plot (Carry Distance 측정 시 반드시 필요) // 얼마만큼 날아 간 후에 어느지점에 도달했는지를 배열에 저장.
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 3600)]
    public float[] m_arrdBallSpin;          // ball spin
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 7500)]
    public float[] m_arrdBallPosition_Run;  //   런 Plot (Roll Plot) // bounce는 했는데 굴러가고 있는 위치를 계산한 값
    public int m_iIndex_Under_50m_Stop;     //   50m 이내 정지점 index
    public int m_iIndex_Carry;              //   Carry 인덱스 (m_arrdBallPosition에서 Target Line(Y) 좌표가 0이 될 때 구주 좌표(X) 인덱스) (캐리는 m_arrdBallposition
    public int m_iIndex_Roll_Start;         //   Roll 시작 인덱스 (m_arrdBallPosition_Run) (기존에는 항상 0번부터 시작했지만 여기는 running 도중부터 시작하게 해서 거리를 계산해줌(중요))
    public int m_iIndex_Roll_Stop;          //   Roll End 인덱스 (m_arrdBallPosition_Run))
    public int m_iIndex_Apex;               //   Apex 인덱스
    public int m_iFlightTypeNum;            //  플라이트 번호
    public int m_iFlightType;               //  플라이트 종류

} // DLL save 구조체

/// <summary>
/// This differs from stLPBT_OUTPUT: the plots are two-dimensional double arrays with no MarshalAs
/// size, and the flight type fields are absent, so the two records do not share a memory layout.
/// </summary>
public struct stLPBT_OUTPUT2
{
    public double m_dCarry;                 //Carry  (m)
    public double m_dTotalDistance;         //total_distance (m)
    public double m_dApexHeight;            //최고 높이	(m)
    public double m_dCarryTime;             //공기 중에 머무른 시간 (s)
    public double m_dTotalTime;             //Start부터 End까지 걸린 시간 (s)
    public double m_dLandAngle;             //도착시 각도
    public double m_dLandVel;               //도착시 속도
    public double m_dLandDirection;         //도착 방향
    public double m_dLandingSpinRPM;        // 착지시 스핀
    public double m_dSide;                  //Side (m)
    public double m_dSideTotal;             //Side Total (m)
    public double m_dDistDirectionOfTargetLine; //Target Line에 수직 방향으로의 이동 거리 (좌(-)/우(+)\) //공이 날아 가면서 옆으로 날아 갈 때.
    public int m_iBounceNum;    //바운스를 한 횟수
    public double m_dBounceTime;    //바운스를 하는 시간
    public double m_dBounceDistance; //바운스를 하면서 옆으로 날아간 거리
    public double m_dRollingTime;   //바운스 이후 다음 바운스 까지의 시간
    public double m_dRollingDistance;   //바운스를 이용하여 이동 한 거리
    public double m_dRunTime;       //   정지 전 구르기 시간
    public double m_dRunDistance;   //   정지 전 구르기 거리
    public double[,] m_arrdBallPosition;      //Flight Plot (Carry Distance 측정 시 반드시 필요) // 얼마만큼 날아 간 후에 어느지점에 도달했는지를 배열에 저장.
    public double[,] m_arrdBallSpin;          // ball spin
    public double[,] m_arrdBallPosition_Run;  //   런 Plot (Roll Plot) // bounce는 했는데 굴러가고 있는 위치를 계산한 값
    public int m_iIndex_Under_50m_Stop;     //   50m 이내 정지점 index
    public int m_iIndex_Carry;              //   Carry 인덱스 (m_arrdBallPosition에서 Target Line(Y) 좌표가 0이 될 때 구주 좌표(X) 인덱스) (캐리는 m_arrdBallposition
    public int m_iIndex_Roll_Start;         //   Roll 시작 인덱스 (m_arrdBallPosition_Run) (기존에는 항상 0번부터 시작했지만 여기는 running 도중부터 시작하게 해서 거리를 계산해줌(중요))
    public int m_iIndex_Roll_Stop;          //   Roll End 인덱스 (m_arrdBallPosition_Run))
    public int m_iIndex_Apex;               //   Apex 인덱스
} // DLL save 구조체

/// <summary>
/// Bundles a launch vector with backspin and sidespin values, held as floats for Unity-side use.
/// </summary>
public struct st_LaunchInfo
{
    public Vector3 launch;
    public float bSpin;
    public float sSpin;
}

/// <summary>
/// Gravity, Drag, Mass and AngularDrag come first, followed by one friction and bounce pair each
/// for the ball, green, rough, bunker, fairway and apron.
/// </summary>
public struct st_Physic
{
    public float Gravity;
    public float Drag;
    public float Mass;
    public float AngularDrag;
    public float BallFriction;
    public float BallBounce;
    public float GreenFriction;
    public float GreenBounce;
    public float RoughFriction;
    public float RoughBounce;
    public float BunkerFriction;
    public float BunkerBounce;
    public float FairwayFriction;
    public float FairwayBounce;
    public float ApronFriction;
    public float ApronBounce;

}
/// <summary>
/// Groups a title, body text and description for one localized entry.
/// </summary>
public struct st_language
{
    public string title;
    public string text;
    public string desc;
}
