/*
 * Keeps client-wide settings in static fields that every scene script shares, and maps each kind
 * of shot value to the unit its number is shown in. GetOptionDataTranslate reads the current
 * m_OptionData. DrivingRangeMgr.SetUnitOption replaces that object on each options launch, so the
 * answer follows the latest shot's options.
 */
using UnityEngine;
using NetworkManager.Resource;
public class ClientManager

{
    public static E_LANGUAGE Language = E_LANGUAGE.KR;
    public static E_GENDER_TYPE GENDER_TYPE = E_GENDER_TYPE.MAN;
    public static IntegratedOptionData m_OptionData = IntegratedOptionData.Default();
    public static string[] m_ClubString =
        { "Driver", "3wood", "5wood", "7wood", "3Hybrid", "5Hybrid", "3iron", "4iron", "5iron", "6iron",
        "7iron", "8iron", "9iron", "PW", "AW", "SW" };

    /// <summary>
    /// Carry and total distance are in yards only when the option unit is Yard, and in meters
    /// otherwise. Angles are always degrees, and back, rifle and total spin are always rpm. Speed,
    /// apex and side spin follow the option unit. An option unit that is not listed under its case,
    /// or a data kind with no case, keeps the E_Meter default. So Apex with Yard gives E_Meter,
    /// while BallSpeed with KiloMeterPerHour gives E_KilPerH.
    /// </summary>
    public static E_UNIT GetOptionDataTranslate(E_STRING_TO_DATA data)
    {
        E_UNIT return_data = E_UNIT.E_Meter;
        switch (data)
        {
            case E_STRING_TO_DATA.Carry:
            case E_STRING_TO_DATA.TotalDistance:
                return_data = m_OptionData.GetDataUnit(data) == E_UNIT_TYPES.Yard ? E_UNIT.E_Yard : E_UNIT.E_Meter;
                break;
            case E_STRING_TO_DATA.LaunchAngle:
            case E_STRING_TO_DATA.LaunchDirection:
            case E_STRING_TO_DATA.SpinAxis:
            case E_STRING_TO_DATA.FaceAngle:
                return_data = E_UNIT.E_Degree;
                break;
            case E_STRING_TO_DATA.BackSpin:
            case E_STRING_TO_DATA.RifleSpin:
            case E_STRING_TO_DATA.TotalSpin:
                return_data = E_UNIT.E_Rpm;
                break;
            case E_STRING_TO_DATA.BallSpeed:
            case E_STRING_TO_DATA.ClubSpeed:
                switch (m_OptionData.GetDataUnit(data))
                {
                    case E_UNIT_TYPES.MilesPerHour: return_data = E_UNIT.E_MilePerH; break;
                    case E_UNIT_TYPES.MeterPerSecond: return_data = E_UNIT.E_MeterPerS; break;
                    case E_UNIT_TYPES.KiloMeterPerHour: return_data = E_UNIT.E_KilPerH; break;
                }
                break;
            case E_STRING_TO_DATA.Apex:
                switch (m_OptionData.GetDataUnit(data))
                {
                    case E_UNIT_TYPES.Meter: return_data = E_UNIT.E_Meter; break;
                    case E_UNIT_TYPES.Feet: return_data = E_UNIT.E_Feet; break;
                }
                break;
            case E_STRING_TO_DATA.SideSpin:
                switch (m_OptionData.GetDataUnit(data))
                {
                    case E_UNIT_TYPES.RPM: return_data = E_UNIT.E_Rpm; break;
                    case E_UNIT_TYPES.RPMHorizontal: return_data = E_UNIT.E_RPMHOR; break;
                }
                break;
        }
        return return_data;
    }
}
