/*
 * Fixes the byte layout of the block shared through the memory map. Explicit offsets pack the
 * fields with no gaps apart from padding1, so both processes agree on where each field lives. The
 * struct is unsafe because it holds fixed buffers.
 */
using System.Runtime.InteropServices;

namespace SharedIPC
{
    /// <summary>
    /// offsetof, sizeof
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct SMData
    {
        [FieldOffset(0)] public byte aiStatus;
        [FieldOffset(1)] public byte isExit;
        [FieldOffset(2)] public byte selectClub;
        [FieldOffset(3)] public int carryIndx;
        [FieldOffset(7)] [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] public fixed double launchData[6]; // 8 * 6 (48 byte)
        [FieldOffset(55)] [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6600)] public fixed double ballPosition[6600]; // 8 * 6600 (52800 byte)
        /// <summary>
        /// ballPosition covers bytes 55 to 52854, so this byte sits at 52855 and padding1 fills
        /// 52856 to 52857.
        /// </summary>
        [FieldOffset(52800 + 55)] public byte isReadyForNextState;
        [FieldOffset(52801 + 55)] public fixed byte padding1[2]; // 패딩 2바이트
        [FieldOffset(52803 + 55)] public int shortGameRange;
        [FieldOffset(52807 + 55)] public int shortGameIndex;

        /// <summary>
        /// shortGameIndex ends at byte 52865, so BallFlight starts at 52866 and FaceAngle at 52874.
        /// </summary>
        [FieldOffset(52811 + 55)] public int BallFlight;
        [FieldOffset(52819 + 55)] public double FaceAngle;
    }
}
