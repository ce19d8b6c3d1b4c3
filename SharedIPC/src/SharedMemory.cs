/*
 * Wraps a named memory-mapped region that one process creates with InitializeServer and others
 * open with InitializeClient, then exposes typed reads and writes of its fields. Bytes 0 to 3 hold
 * a swing status int, and an SMData struct starts at byte 4. Each single-field write finds its
 * byte position by reflecting over SMData's FieldOffset, while each read copies the whole struct
 * and returns one field. The handles live in static fields, so each process has one mapping and an
 * Initialize call must come before any read or write. Every public method catches its own
 * exceptions, logs the message and returns a default.
 */
using System;
using System.IO.MemoryMappedFiles;
using System.Reflection;
using System.Runtime.InteropServices;

namespace SharedIPC
{
    [Serializable]
    public class SharedMemory
    {
        /// <summary>
        /// Both sides must use this same name, because the client's OpenExisting only finds the
        /// mapping after the server has created it.
        /// </summary>
        const string memoryMapName = "SwingCamMemoryMap"; // SharedMemory identifier name
        /// <summary>
        /// Must cover the 4-byte swing status plus SMData, whose last field FaceAngle ends at byte
        /// 52882 of the struct, which is byte 52886 of the mapping.
        /// </summary>
        const int memoryMapSize = 57600; // SharedMemory 60 * 60 * 16;

        /// <summary>
        /// Shared by every method below and null until an Initialize call succeeds, so a call
        /// before that throws inside its try block.
        /// </summary>
        static MemoryMappedFile memoryMappedFile;
        static MemoryMappedViewAccessor accessor;
        /// <summary>
        /// Only InitializeClient sets this, so on the server it stays null.
        /// </summary>
        static MemoryMappedViewStream stream;

        // for server
        public static void InitializeServer()
        {
            try
            {
                // CreateOrOpen attaches to an existing mapping of this name instead of failing, so
                // it does not matter which server start comes first.
                memoryMappedFile = MemoryMappedFile.CreateOrOpen(memoryMapName, memoryMapSize);
                accessor = memoryMappedFile.CreateViewAccessor();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        // for client
        public static void InitializeClient()
        {
            try
            {
                // Throws if no server has created the mapping yet; the catch then leaves the
                // fields null, so later reads return 0 and writes only log.
                memoryMappedFile = MemoryMappedFile.OpenExisting(memoryMapName);
                stream = memoryMappedFile.CreateViewStream(0, memoryMapSize);
                accessor = memoryMappedFile.CreateViewAccessor();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Disposes the views before the file that owns them, and the null checks let it run when
        /// initialization failed or never happened. The fields still hold the disposed objects
        /// afterwards, so later calls throw inside their try blocks and return defaults.
        /// </summary>
        public static void Deinitialize()
        {
            try
            {
                accessor?.Dispose();
                stream?.Dispose();
                memoryMappedFile?.Dispose();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// ball_info = 2 ; Ball flight data
        /// format : 'int'  //  ball_flight
        /// </summary>
        public static int ReadBallFlight()
        {
            try
            {
                // Copies the full SMData, tens of kilobytes, from byte 4 just to return one int;
                // every reader below copies the struct the same way.
                accessor.Read(0X0004, out SMData data);
                return data.BallFlight;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // A zero return means either a stored zero or a failed read, and callers cannot
                // tell these apart.
                return 0;
            }
        }

        /// <summary>
        /// ball_info = 2 ; Ball flight data
        /// format : 'double'  //  face_angle
        /// </summary>
        public static double ReadFaceAngle()
        {
            try
            {
                accessor.Read(0X0004, out SMData data);
                return data.FaceAngle;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Swing_info = 3; HMD가 준비된 상태 (Default = 0, SwingWait = 1, SwingReady = 2, Swing = 3, SwingAnalyze = 4 SwingEnd = 5)
        /// </summary>
        public static void WriteSwingStatus(int data)
        {
            try
            {
                // Byte 0 lies before SMData, which starts at 4, so this int never overlaps a
                // struct field; for example, status 2 fills bytes 0 to 3.
                accessor.Write(0X0000, data);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public static int ReadSwingStatus()
        {
            try
            {
                accessor.Read(0X0000, out int data);
                return data;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// string paramName = "AIStatus"
        /// ProtocolAIRun = 5,  //AIStatus else
        /// server -> clients
        /// </summary>
        /// <param name="_isAI">1Byte</param>
        public static void WriteIsAI(byte _isAI)
        {
            try
            {
                // WriteData stores this byte at 4 + 0, which is byte 4 of the mapping.
                WriteData(nameof(SMData.aiStatus), _isAI);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public static byte ReadIsAI()
        {
            try
            {
                accessor.Read(0X0004, out SMData data);
                return data.aiStatus;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }
        }

        /// <summary>
        ///  string paramName = "isExit"
        ///  ProtocolSetClubExit = 9, //isExit
        ///  clients -> server
        /// </summary>
        /// <param name="_isExit">1Byte</param>
        public static void WriteIsExit(byte _isExit)
        {
            try
            {
                // isExit has struct offset 1, so this byte lands at mapping byte 5.
                WriteData(nameof(SMData.isExit), _isExit);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public static byte ReadIsExit()
        {
            try
            {
                accessor.Read(0X0004, out SMData data);
                return data.isExit;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// string paramName = "selectClub"
        /// ProtocolSelectClub = 5,  //selectClub else
        /// clients -> server
        /// 0:none 1:driver 2:woodclub 3:7iron 4:pw 5:none
        /// </summary>
        /// <param name="_selectClub">1Byte</param>
        public static void WriteSelectClub(byte _selectClub)
        {
            try
            {
                // selectClub has struct offset 2, so this byte lands at mapping byte 6 and leaves
                // aiStatus and isExit untouched.
                WriteData(nameof(SMData.selectClub), _selectClub);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public static byte ReadSelectClub()
        {
            try
            {
                accessor.Read(0X0004, out SMData data);
                return data.selectClub;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// string paramName = " => isReadyForNextState"
        /// ProtocolSetReady = 5,  // isReadyForNextState else
        /// 0:none 1: clients readyforstart, 2:error
        /// </summary>
        /// <param name="_isReadyForNextState">1Byte</param>
        public static void WriteIsReadyForNextState(byte _isReadyForNextState)
        {
            try
            {
                // Struct offset 52855 plus 4 puts this flag at mapping byte 52859.
                WriteData(nameof(SMData.isReadyForNextState), _isReadyForNextState);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public static byte ReadIsReadyForNextState()
        {
            try
            {
                accessor.Read(0X0004, out SMData data);
                return data.isReadyForNextState;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }
        }
        /// <summary>
        /// ProtocolShortGameRange = 5,  // shortGameRange else
        /// 0:none, 1:20yd, 2:40yd
        /// </summary>
        /// <param name="_shortGameRange">4Byte</param>
        public static void WriteShortGameRange(int _shortGameRange)
        {
            try
            {
                // An int write covers 4 bytes at 4 + 52858 = 52862, so the argument type must
                // match the field's size or the next field gets overwritten.
                WriteData(nameof(SMData.shortGameRange), _shortGameRange);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// ProtocolShortGameRange = 5,  // shortGameRange else
        /// 0:none, 1:20yd, 2:40yd
        /// </summary>
        public static int ReadShortGameRange()
        {
            try
            {
                accessor.Read(0X0004, out SMData data);
                return data.shortGameRange;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// ProtocolShortGameIndex = 5,  // shortGameIndex else
        /// 0:none, 1:0'~'20' 2:'~'40', 3:'~'60' 
        /// </summary>
        /// <param name="_shortGameIndex">4Byte</param>
        public static void WriteShortGameIndex(int _shortGameIndex)
        {
            try
            {
                // shortGameIndex sits at struct offset 52862, so these 4 bytes go to mapping bytes
                // 52866 to 52869.
                WriteData(nameof(SMData.shortGameIndex), _shortGameIndex);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// ProtocolShortGameIndex = 5,  // shortGameIndex else
        /// 0:none, 1:0'~'20' 2:'~'40', 3:'~'60' 
        /// </summary>
        public static int ReadShortGameIndex()
        {
            try
            {
                accessor.Read(0X0004, out SMData data);
                return data.shortGameIndex;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// ballPosition as rows of x, y, z with the carry index
        /// </summary>
        public static unsafe (double[,], int) ReadBallData()
        {
            try
            {
                accessor.Read(0X0004, out SMData data);
                // The fixed buffer is copied element by element into a managed array before
                // reshaping.
                double[] arr = new double[6600];
                for (int i = 0; i < arr.Length; i++)
                {
                    arr[i] = data.ballPosition[i];
                }
                // 6600 values become 2200 rows of three; for example, row 1 takes arr[3], arr[4]
                // and arr[5]. carryIndx is passed through unchanged.
                return (OneToTwo(arr, arr.Length / 3, 3), data.carryIndx);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // The empty 0-by-3 array keeps the column count, so callers that read GetLength(1)
                // still see 3.
                return (new double[0, 3], 0);
            }
        }

        /// <summary>
        /// launchData in E_LAUNCHDATA order, then FaceAngle
        /// </summary>
        public static unsafe double[] ReadLaunchData()
        {
            try
            {
                accessor.Read(0X0004, out SMData data);
                // Seven slots: launchData fills indexes 0 to 5 and FaceAngle goes in 6.
                double[] result = new double[7];
                for (int i = 0; i < 6; i++)
                {
                    result[i] = data.launchData[i];
                }
                result[6] = data.FaceAngle;
                return result;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // Seven zeros on failure, so the length matches the success path.
                return new double[7];
            }
        }

        // Writes one field of SMData at its FieldOffset, leaving the fields the other side wrote as they are.
        private static void WriteData<T>(string field, T value) where T : struct
        {
            // GetField finds the public field by name, and its FieldOffset gives the position
            // inside the struct; adding 4 turns that into a mapping offset, so selectClub at 2
            // goes to byte 6. Write stores sizeof(T) bytes, so T must match the field's type. An
            // unknown name makes GetField return null, and the resulting exception reaches the
            // caller's catch.
            accessor.Write(0X0004 + typeof(SMData).GetField(field).GetCustomAttribute<FieldOffsetAttribute>().Value, ref value);
        }

        // 2D
        private static double[] TwoToOne(double[,] arr)
        {
            // Row-major flattening puts element [i, j] at i * cols2D + j, the inverse of OneToTwo;
            // for example, [1, 2] of a 3-column array lands at 5.
            int rows2D = arr.GetLength(0);
            int cols2D = arr.GetLength(1);
            double[] arr1D = new double[rows2D * cols2D];

            for (int i = 0; i < rows2D; i++)
            {
                for (int j = 0; j < cols2D; j++)
                {
                    arr1D[i * cols2D + j] = arr[i, j];
                }
            }

            return arr1D;
        }

        /// <summary>
        /// Row-major reshape where [i, j] takes arr[i * cols + j]. rows * cols must not exceed
        /// arr.Length, or the indexing throws. With rows 2 and cols 3, arr[4] maps to [1, 1].
        /// </summary>
        private static double[,] OneToTwo(double[] arr, int rows, int cols)
        {
            double[,] arr2D = new double[rows, cols];

            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    arr2D[i, j] = arr[i * cols + j];
                }
            }
            return arr2D;
        }
    }
}
