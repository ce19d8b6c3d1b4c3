/*
 * Receives shot and club data from TCP clients and feeds it into the game. Start opens a listener,
 * and each accepted client is read on the accept callback thread, which pushes every received
 * chunk into _queue while the next accept is already pending. Update on the main thread takes one
 * chunk per frame and splits it into lines. It parses each line as JSON: SetBallData becomes a
 * GolfMgr.Launch_ball call, and SetClubData updates the driving-range UI. m_MessageQueue is a
 * separate log queue that is also drained one entry per frame.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Text;

public class NetWorkManager : MonoBehaviour
{
    int port = 5130; //사용하지 않는 포트 ex) 5130
    TcpListener tcpListener;
    TcpClient m_client;
    Queue<string> _queue = new Queue<string>();
    private Queue<string> m_MessageQueue = new Queue<string>()  ;
    private TcpListener server;
    GolfMgr m_golf;
    bool m_disconnect = false;

    // Use this for initialization
    void Start()
    {
        m_golf = FindAnyObjectByType<GolfMgr>();

        // IPAddress.Any accepts connections on every network interface of this machine.
        tcpListener = new TcpListener(IPAddress.Any, port);
        tcpListener.Start(); Debug.Log(UseFul.GetNowDay("yyyy-MM-dd HH:mm:ss") + " - Server Start");
        StartListening();

    }
    private void StartListening()
    {
        // 클라이언트 연결을 위한 비동기 메서드
        tcpListener.BeginAcceptTcpClient(new System.AsyncCallback(AcceptTcpClient), null);
    }
    /// <summary>
    /// Runs on a thread-pool thread. The accept is re-armed before HandleClient because
    /// HandleClient blocks until that client disconnects. m_client always refers to the most
    /// recently accepted client.
    /// </summary>
    private void AcceptTcpClient(IAsyncResult ar)
    {
        if (!tcpListener.Server.IsBound)
            return;
        // Socket Accept
        m_client = tcpListener.EndAcceptTcpClient(ar); StartListening();
        // Receive Packet
        HandleClient(m_client);

    }
    /// <summary>
    /// Reads up to 1024 bytes at a time and enqueues each read as one chunk. Messages are not
    /// reassembled across reads, so a chunk may hold several newline-separated messages or only
    /// part of one. A zero-byte read means the peer closed the connection, and any read exception
    /// is treated as a disconnect, with m_disconnect recording that state.
    /// </summary>
    private void HandleClient(TcpClient client)
    {
        m_disconnect = false;
        using (NetworkStream stream = client.GetStream())
        {
            // Receive
            // 1024 = socket buffer size
            while (true)
            {
                string IpData = "";
                byte[] data = new byte[1024];
                try
                {
                    // 수신한 데이터가 없다면 Disconnect 되었다고 판단한다.
                    int bytesRead = stream.Read(data, 0, data.Length);
                    if (bytesRead == 0)
                    {
                        Debug.Log("bytesRead 0 , Disconnect Client" +
                           UseFul.GetNowDay("yyyy-MM-dd HH:mm:ss") );
                        client.Close();
                        client.Dispose();
                        return; // 클라이언트와 연결이 끊어졌을 때 반복문을 종료합니다.
                    }

                    try
                    {
                        IpData = Encoding.UTF8.GetString(data, 0, bytesRead);
                        Debug.Log(UseFul.GetNowDay("yyyy-MM-dd HH:mm:ss") + " _Received  : " + IpData);

                    }
                    catch (Exception e)
                    {

                    }
                    Enqueue(IpData);

                }
                catch (Exception e)
                {
                    if(!m_disconnect)
                        Debug.Log("Disconnect Client" + UseFul.GetNowDay("yyyy-MM-dd HH:mm:ss"));

                    m_disconnect = true;

                    client.Close();
                    client.Dispose();
                    return;
                }

            }

        }
    }
    /// <summary>
    /// Closes the current client, then closes the listener socket with zero linger time before
    /// stopping the listener.
    /// </summary>
    private void OnApplicationQuit()
    {
       
        // TCP 연결 닫기
        if (m_client != null)
        {
            m_client.Close();
            m_client.Dispose();
        }
        tcpListener.Server.Close(0);

        // TCP 리스너 중지
        tcpListener.Stop();
    }

    private void AddLog(string str)
    {
        LogEnqueue(str);
    }

    // The network threads enqueue and the main thread dequeues, so both lock the queue.
    void Enqueue(string str)
    {
        lock (_queue)
            _queue.Enqueue(str);
    }
    /// <summary>
    /// The caller must first check that _queue is not empty, since Queue.Dequeue throws on an empty
    /// queue. All spaces and tabs are stripped before splitting on newlines, which also removes
    /// spaces inside JSON string values; for example, "Type": "SetBallData" becomes
    /// "Type":"SetBallData".
    /// </summary>
    void Dequeue()
    {
        string str;
        lock (_queue)
            str = _queue.Dequeue();
        string[] recv_queue = str.Replace(" ", "").Replace("\t", "").Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
        for (int k = 0; k < recv_queue.Length; k++)
        {
            if(!string.IsNullOrWhiteSpace( recv_queue[k]))
                JsonParsing(recv_queue[k]);
        }
    }
    /// <summary>
    /// Lines without "Type" are dropped without logging. A missing key, a failed cast or a number
    /// that fails to parse throws and is logged by the catch, so a bad line never reaches
    /// Launch_ball. double.Parse and int.Parse use the current culture's number format.
    /// </summary>
    void JsonParsing(string str)
    {
       
        try
        {
            if (!str.Contains("Type"))
                return;
            JObject json = JObject.Parse(str);
            string out_type = json["Type"].ToString();

            switch (out_type)
            {
                case "SetBallData":
                    /// 볼 정보 데이터 GetData
                    JObject ball_data = (JObject)json["BallData"];
                    string e_BackSpin = ball_data["BackSpin"].ToString();
                    string e_SideSpin = ball_data["SideSpin"].ToString();
                    string e_RifleSpin = ball_data["RifleSpin"].ToString();
                    string e_BallSpeed = ball_data["BallSpeed"].ToString();
                    string e_BallSpeedMPH = ball_data["BallSpeedMPH"].ToString();
                    string e_LaunchAngle = ball_data["LaunchAngle"].ToString();
                    string e_LaunchDirection = ball_data["LaunchDirection"].ToString();
                    string e_ShotType = ball_data["ShotType"].ToString();
                    string str_Unit = ball_data["SpeedUnit"].ToString();
                    // The array order is direction, angle, speed, side spin, back spin, rifle
                    // spin, and Launch_ball receives it in that order.
                    double[] launch_data = new double[6];
                    launch_data[0] = double.Parse(e_LaunchDirection);
                    launch_data[1] = double.Parse(e_LaunchAngle);
                    launch_data[2] = double.Parse(e_BallSpeed);
                    launch_data[3] = double.Parse(e_SideSpin);
                    launch_data[4] = double.Parse(e_BackSpin);
                    launch_data[5] = double.Parse(e_RifleSpin);
                       int shot_type = int.Parse( e_ShotType);
                    // Any SpeedUnit other than exactly "mph" is treated as meters per second.
                    E_UNIT_TYPES type = (str_Unit == "mph") ? E_UNIT_TYPES.MilesPerHour : E_UNIT_TYPES.MeterPerSecond;
                    m_golf.Launch_ball(launch_data, shot_type, type);
                    break;
                case "SetClubData":

                    /// 클럽 정보 데이터 GetData
                    JObject club_data = (JObject)json["ClubData"];
                    string str_ClubAngleFace = club_data["ClubAngleFace"].ToString();
                    string str_ClubAnglePath = club_data["ClubAnglePath"].ToString();
                    string str_ClubHeadSpeed = club_data["ClubHeadSpeed"].ToString();
                    string str_ClubHeadSpeedMPH = club_data["ClubHeadSpeedMPH"].ToString();

                    // Only head speed and face angle are passed to the UI. A Type value that
                    // matches neither case falls through the switch with no effect.
                    UI_DrivingRange.Instance.ShowClubInfo(
                        float.Parse(str_ClubHeadSpeed),
                        float.Parse(str_ClubAngleFace));
                    break;

            }
        }

        catch (Exception e)
        {
            Debug.Log("Parsing e: " + e);
        }


    }

    /// <summary>
    /// Parses a queued chunk as a single JSON object after cutting it just past the closing marker
    /// of the SetBallData or SetClubData type, so anything after the first message of that type is
    /// dropped.
    /// </summary>
    void Dequeue1()
    {
        /// 서버에서 요청,볼정보,클럽정보 받아오는 부분
        string str;
        lock (_queue)
            str = _queue.Dequeue();

        string result_data = "";
        string str_Debug = "{\"Type\":\"GetPlayerData\"}";
        result_data = GetStringException(str, str_Debug);

        string str_Ball = "";
        if (str.Contains("SetBallData"))
        {
            str_Ball = "Type\":\"SetBallData\"}";
        }
        else if (str.Contains("SetClubData"))
        {
            str_Ball = "Type\":\"SetClubData\"}";
        }
        result_data = GetStringException(str, str_Ball);


        /// 예외 처리 

        try
        {
            JObject json = JObject.Parse(result_data);
            if (!json.ContainsKey("Type"))
                return;

            string out_type = json["Type"].ToString();

            switch (out_type)
            {
                case "SetBallData":
                    /// 볼 정보 데이터 GetData
                    JObject ball_data = (JObject)json["BallData"];
                    string e_BackSpin = ball_data["BackSpin"].ToString();
                    string e_SideSpin = ball_data["SideSpin"].ToString();
                    string e_RifleSpin = ball_data["RifleSpin"].ToString();
                    string e_BallSpeed = ball_data["BallSpeed"].ToString();
                    string e_LaunchAngle = ball_data["LaunchAngle"].ToString();
                    string e_LaunchDirection = ball_data["LaunchDirection"].ToString();
                    string e_ShotType = ball_data["ShotType"].ToString();
                    string str_Unit = ball_data["SpeedUnit"].ToString();
                    double[] launch_data = new double[6];
                    launch_data[0] = double.Parse( e_LaunchDirection);
                    launch_data[1] = double.Parse(e_LaunchAngle);
                    launch_data[2] = double.Parse(e_BallSpeed);
                    launch_data[3] = double.Parse(e_SideSpin);
                    launch_data[4] = double.Parse(e_BackSpin);
                    launch_data[5] = double.Parse(e_RifleSpin);
                    int shot_type = int.Parse(e_ShotType );
                    E_UNIT_TYPES type = (str_Unit == "mph") ? E_UNIT_TYPES.MilesPerHour : E_UNIT_TYPES.MeterPerSecond;
                    m_golf.Launch_ball(launch_data, shot_type, type);
                    break;
                case "SetClubData":

                    /// 클럽 정보 데이터 GetData
                    JObject club_data = (JObject)json["ClubData"];
                    string str_ClubAngleFace = club_data["ClubAngleFace"].ToString();
                    string str_ClubAnglePath = club_data["ClubAnglePath"].ToString();
                    string str_ClubHeadSpeed = club_data["ClubHeadSpeed"].ToString();
                    string str_ClubHeadSpeedMPH = club_data["ClubHeadSpeedMPH"].ToString();

                    break;

            }


        }
        catch (Exception e)
        {
            Debug.Log("Parsing e: " + e);
        }

    }

    /// <summary>
    /// Returns str up to and including the first occurrence of parse, or str unchanged when parse
    /// does not occur. For example, "{\"Type\":\"SetClubData\"}{…}" cut at
    /// "Type\":\"SetClubData\"}" keeps only the first object.
    /// </summary>
    string GetStringException(string str, string parse)
    {
        string return_str = str;
        int find_size = str.IndexOf(parse);
        if (find_size >= 0)
        {
            return_str = str.Substring(0, find_size + parse.Length);
        }
        return return_str;
    }



    /// <summary>
    /// Each frame handles at most one log entry and one network chunk, so a burst of chunks is
    /// worked off over successive frames in arrival order.
    /// </summary>
    void Update()
    {
        if (m_MessageQueue.Count > 0)
        {
            LogDequeue();
        }

        if (_queue.Count > 0)
        {
            Dequeue();
        }
        
    }
    

    /// <summary>
    /// Does the same draining as Update, once per frame for as long as the coroutine runs.
    /// </summary>
    IEnumerator StartDequeue()
    {
        while (true)
        {
            yield return null;
            if (m_MessageQueue.Count > 0)
            {
                LogDequeue();
            }

            if (_queue.Count > 0)
            {
                Dequeue();
            }
        }
    }
    /// <summary>
    /// Entries queued here are printed one per frame by Update.
    /// </summary>
    public void LogEnqueue(string item)
    {
        m_MessageQueue.Enqueue(item);
    }
    public void LogDequeue()
    {
        Debug.Log(m_MessageQueue.Dequeue());
    }



}
