/*
 * Holds the shot options and their defaults. ShotTypeInt converts between the ShotType name and
 * its position in a fixed table. GetDataUnit reports the unit each measured value is given in.
 */
namespace NetworkManager.Resource
{
    /// <summary>
    /// Shot options: the shot type, the course and weather, and the unit each value is shown in.
    /// </summary>
    public class IntegratedOptionData
    {
        private static readonly string[] SHOT_TYPES = { "Driver", "Wood", "Iron", "Putter" };

        public string ShotType = "Driver";
        public string GreenHardnessType = "Normal";
        public float GreenSpeed = 2;
        public float WindSpeed;
        public float WindDirection;
        public float Temperature = 25;
        public float Humidity = 50;
        public float Altitude;

        public int ShotTypeInt
        {
            // Returns -1 when ShotType is not one of the four table names.
            get { return System.Array.IndexOf(SHOT_TYPES, ShotType); }
            // Any value outside 0..3 throws an index exception.
            set { ShotType = SHOT_TYPES[value]; }
        }

        public static IntegratedOptionData Default()
        {
            // Returns a new instance on each call, so callers can change it freely.
            return new IntegratedOptionData();
        }

        public E_UNIT_TYPES GetDataUnit(E_STRING_TO_DATA data)
        {
            switch (data)
            {
                case E_STRING_TO_DATA.Carry:
                case E_STRING_TO_DATA.TotalDistance:
                case E_STRING_TO_DATA.Apex:
                    return E_UNIT_TYPES.Meter;
                case E_STRING_TO_DATA.BallSpeed:
                case E_STRING_TO_DATA.ClubSpeed:
                    return E_UNIT_TYPES.MeterPerSecond;
                case E_STRING_TO_DATA.LaunchAngle:
                case E_STRING_TO_DATA.LaunchDirection:
                case E_STRING_TO_DATA.SpinAxis:
                case E_STRING_TO_DATA.FaceAngle:
                    return E_UNIT_TYPES.Degree;
                default:
                    // Every value not listed above, such as the spins, is reported in RPM.
                    return E_UNIT_TYPES.RPM;
            }
        }
    }
}
