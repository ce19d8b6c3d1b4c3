/*
 * Connects the shared-memory sensor channel to the game. Each frame, Update quits on the exit
 * flag, forwards the swing status to GolfMgr and sets its club type. StatusMachine launches the
 * ball when the sensor reports flight done, then writes the acknowledgement. OnEnable must set up
 * the client before any reads. LaunchBall caches the trajectory rows and carry index that the
 * getters return, and GameReady writes the ready status.
 */
using UnityEngine;

// 传感器数据读取类，通过共享内存获取高尔夫球传感器数据
public class SensorData : MonoBehaviour
{
    // 单例实例
    private static SensorData m_this;

    // 初始化
    void Awake()
    {
        m_this = this;
    }

    // 单例实例属性
    public static SensorData Instance
    {
        get
        {
            if (m_this == null)
            {
                m_this = GameObject.Find("SensorData").GetComponent<SensorData>();
            }
            return m_this;
        }
    }

    // 球轨迹数据
    private double[,] balldata;
    // Carry索引
    int carry_index;

    // 游戏管理器引用
    GolfMgr m_golf;
    // UI管理器引用
    UImgr m_ui;

    // 启用时初始化SharedIPC客户端连接
    private void OnEnable()
    {
        SharedIPC.SharedMemory.InitializeClient();
        m_golf = GameObject.FindAnyObjectByType<GolfMgr>();
        m_ui = GameObject.FindAnyObjectByType<UImgr>();
    }

    // 每帧更新：读取球杆类型和挥杆状态
    void Update()
    {
        // The return skips this frame's remaining reads once quit is requested.
        if (SharedIPC.SharedMemory.ReadIsExit() == 1) { Application.Quit(); return; }
        m_golf.SensorStatus(SharedIPC.SharedMemory.ReadSwingStatus());
        m_golf.ClubType = SharedIPC.SharedMemory.ReadSelectClub();
    }

    // 状态机处理
    public void StatusMachine()
    {
        if (SharedIPC.SharedMemory.ReadSwingStatus() == (byte)ENUM_SWING_STATUS.SWING_BALL_FLIGHT_DONE)
        {
            double[] data = LaunchData();
            // Indices 0 to 2 form the vector, and indices 4, 3 and 6 follow in that order; index 5
            // is not passed.
            m_golf.Launch_ball(new Vector3((float)data[0], (float)data[1], (float)data[2]),
                (float)data[4], (float)data[3], (float)data[6]);
            // Writing SWING_UPDATE_DONE moves the status off flight done, so later StatusMachine
            // calls skip this branch until the sensor reports flight done again.
            SharedIPC.SharedMemory.WriteSwingStatus((byte)ENUM_SWING_STATUS.SWING_UPDATE_DONE);
        }
    }

    // 读取球轨迹数据
    public void LaunchBall()
    {
        (balldata, carry_index) = SharedIPC.SharedMemory.ReadBallData();
    }

    // 读取击球参数
    public double[] LaunchData()
    {
        return SharedIPC.SharedMemory.ReadLaunchData();
    }

    // 获取挥杆状态
    public ENUM_SWING_STATUS GetSwingStatus()
    {
        return (ENUM_SWING_STATUS)SharedIPC.SharedMemory.ReadSwingStatus();
    }

    // 获取球轨迹数据
    public double[,] GetBallData()
    {
        return balldata;
    }

    // 获取Carry索引
    public int GetCarryIndex()
    {
        return carry_index;
    }

    // 获取飞行类型
    public E_FLIGHT GetBallFlight()
    {
        int idx = SharedIPC.SharedMemory.ReadBallFlight();
        // Out-of-range values fall back to index 0, so both E_FLIGHT.NUM and -1 give the first
        // flight type.
        if (idx >= (int)E_FLIGHT.NUM) idx = 0;
        if (idx < 0) idx = 0;
        return (E_FLIGHT)idx;
    }

    // 获取轨迹点总数（扫描全零哨兵）
    public int GetRunIndex()
    {
        // LaunchBall must have filled balldata first. The first row whose three leading values are
        // all zero ends the path, and the method returns the index of the last row before it. For
        // example, a zero row at 120 returns 119, a zero first row returns -1, and with no zero
        // row the result is the row count minus 1.
        int count = balldata.GetLength(0);
        for (int i = 0; i < balldata.GetLength(0); i++)
        {
            if (balldata[i, 0] == 0 && balldata[i, 1] == 0 && balldata[i, 2] == 0)
            {
                count = i;
                break;
            }
        }
        return count - 1;
    }

    // 准备就绪，重置状态为等待
    public void GameReady()
    {
        SharedIPC.SharedMemory.WriteSwingStatus((byte)ENUM_SWING_STATUS.SWING_READY);
    }
}
