// Stand-in for the launch monitor: the server side of SharedIPC's block, in the game's process (Mono's
// named maps live per process). A shot's ball positions come from the game's own flight model; the
// monitor writes them with the launch data, carry index and face angle, then sets ball-flight-done.
using System;
using System.Globalization;
using System.IO.MemoryMappedFiles;
using NetworkManager.Resource;
using SharedIPC;
using UnityEngine;

public static class LaunchMonitor
{
    const int MAX_ROWS = 2199; // the last row stays zero: the game finds the path's end there

    /// <summary>
    /// Opens the block for a new session: no exit, no club, waiting for a swing.
    /// </summary>
    public static void Start()
    {
        SharedMemory.InitializeServer();
        SharedMemory.WriteIsExit(0);
        SharedMemory.WriteSelectClub(0);
        SharedMemory.WriteSwingStatus((int)ENUM_SWING_STATUS.WAIT);
    }

    /// <summary>
    /// shot &lt;speed m/s&gt; &lt;launch angle&gt; &lt;direction&gt; &lt;back spin&gt; &lt;side spin&gt;, club &lt;n&gt;, ready, exit.
    /// </summary>
    public static bool Command(string line)
    {
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return false;
        switch (w[0])
        {
            case "shot":
                double[] v = Array.ConvertAll(w, s => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0);
                return w.Length == 6 && Shot(v[1], v[2], v[3], v[4], v[5]);
            case "club":
                SharedMemory.WriteSelectClub(byte.Parse(w[1]));
                return true;
            case "ready":
                SharedMemory.WriteSwingStatus((int)ENUM_SWING_STATUS.READY);
                return true;
            case "exit":
                SharedMemory.WriteIsExit(1);
                return true;
        }
        return false;
    }

    public static unsafe bool Shot(double speed, double angle, double direction, double backSpin, double sideSpin)
    {
        var flight = new GameObject("LaunchMonitorFlight").AddComponent<BallFlightManager>();
        try
        {
            if (!flight.CreateTrajectory(new[] { direction, angle, speed, sideSpin, backSpin, 0 }, IntegratedOptionData.Default()))
                return false;
            int count = Math.Min(flight.GetTrajectoryCount(), MAX_ROWS);
            ReadBlock(out SMData data);
            double[] launch = { direction, angle, speed, sideSpin, backSpin, 0 };
            for (int i = 0; i < launch.Length; i++) data.launchData[i] = launch[i];
            for (int i = 0; i < 6600; i++) data.ballPosition[i] = 0;
            for (int i = 0; i < count; i++)
            {
                Vector3 p = flight.GetBallPath(i);
                data.ballPosition[i * 3] = p.x;
                data.ballPosition[i * 3 + 1] = p.z;
                data.ballPosition[i * 3 + 2] = p.y;
            }
            data.carryIndx = Math.Min(flight.GetLandIndex(), count - 1);
            data.FaceAngle = direction;
            WriteBlock(ref data);
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(flight.gameObject);
        }
        SharedMemory.WriteSwingStatus((int)ENUM_SWING_STATUS.SWING_BALL_FLIGHT_DONE);
        return true;
    }

    static void ReadBlock(out SMData data)
    {
        using (var map = MemoryMappedFile.OpenExisting("SwingCamMemoryMap"))
        using (var view = map.CreateViewAccessor())
            view.Read(4, out data);
    }

    /// <summary>
    /// Writes the whole block as the launch monitor fills it (through a pointer: Mono's JIT cannot pass a struct this large by value).
    /// </summary>
    public static unsafe void WriteBlock(ref SMData data)
    {
        using (var map = MemoryMappedFile.OpenExisting("SwingCamMemoryMap"))
        using (var view = map.CreateViewAccessor())
        {
            byte* ptr = null;
            view.SafeMemoryMappedViewHandle.AcquirePointer(ref ptr);
            *(SMData*)(ptr + view.PointerOffset + 4) = data;
            view.SafeMemoryMappedViewHandle.ReleasePointer();
        }
    }
}
