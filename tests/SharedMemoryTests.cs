/*
 * Checks that values written through SharedMemory come back unchanged through its read methods.
 * The first test round-trips seven single fields. The second test fills an SMData block, writes it
 * with LaunchMonitor.WriteBlock and reads back the ball path, carry index and launch values. Each
 * test initializes the server before the client.
 */
using SharedIPC;
using Xunit;

namespace Tests
{
    public class SharedMemoryTests
    {
        [Fact]
        public void ClientReadsWhatTheServerWrites()
        {
            SharedMemory.InitializeServer();
            SharedMemory.InitializeClient();

            SharedMemory.WriteSwingStatus(2);
            SharedMemory.WriteIsAI(1);
            SharedMemory.WriteIsExit(1);
            SharedMemory.WriteSelectClub(3);
            SharedMemory.WriteIsReadyForNextState(1);
            SharedMemory.WriteShortGameRange(2);
            SharedMemory.WriteShortGameIndex(3);

            Assert.Equal(2, SharedMemory.ReadSwingStatus());
            Assert.Equal(1, SharedMemory.ReadIsAI());
            Assert.Equal(1, SharedMemory.ReadIsExit());
            Assert.Equal(3, SharedMemory.ReadSelectClub());
            Assert.Equal(1, SharedMemory.ReadIsReadyForNextState());
            Assert.Equal(2, SharedMemory.ReadShortGameRange());
            Assert.Equal(3, SharedMemory.ReadShortGameIndex());
            // Clears the exit flag again so that later tests do not find it set.
            SharedMemory.WriteIsExit(0);
        }

        [Fact]
        public unsafe void ClientReadsTheLaunchMonitorsShot()
        {
            SharedMemory.InitializeServer();
            // default zeroes every field, so any ball position not set below reads back as 0.
            SMData data = default;
            data.carryIndx = 2;
            data.BallFlight = 4;
            data.FaceAngle = -1.5;
            data.selectClub = 3;
            for (int i = 0; i < 6; i++)
                data.launchData[i] = i + 0.5;
            for (int i = 0; i < 9; i++)
                data.ballPosition[i] = i + 1;
            LaunchMonitor.WriteBlock(ref data);
            SharedMemory.WriteIsAI(1); // one field: the club and the shot stay

            SharedMemory.InitializeClient();
            // Positions come back three per row, so ballPosition[3..5] (values 4, 5, 6) form row
            // 1. Nine values fill only rows 0 to 2, which leaves row 3 at zero.
            var (positions, carry) = SharedMemory.ReadBallData();

            Assert.Equal(2, carry);
            Assert.Equal(2200, positions.GetLength(0));
            Assert.Equal(new double[] { 4, 5, 6 }, new[] { positions[1, 0], positions[1, 1], positions[1, 2] });
            Assert.Equal(0, positions[3, 0]);
            // The six launchData values come back followed by FaceAngle as a seventh entry.
            Assert.Equal(new[] { 0.5, 1.5, 2.5, 3.5, 4.5, 5.5, -1.5 }, SharedMemory.ReadLaunchData());
            Assert.Equal(4, SharedMemory.ReadBallFlight());
            Assert.Equal(-1.5, SharedMemory.ReadFaceAngle());
            Assert.Equal(3, SharedMemory.ReadSelectClub());
            Assert.Equal(1, SharedMemory.ReadIsAI());
        }
    }
}
