/*
 * Static helpers for a ball-flight scene: a password rule check, percentage maths, angles from
 * vectors and points, minute:second text from seconds, substring extraction, a launch vector built
 * from speed and two angles, flat XZ distances, parsing "(x, y, z)" text, and unit-suffixed number
 * text. Each method stands alone and shares no state with the others. GetDistanceString is the
 * only chain: GetDistance feeds GetUnit, which also hands conversions to UnitConverter. ContAngle
 * and AngleDir are instance methods, so callers need a UseFul object for them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Linq;
using TMPro;

#pragma warning disable 168, 109, 114, 108, 402

public class UseFul
{
    public static bool isPassCheck(string pass)
    {
        int minPassLength = 8;

        // Strings shorter than eight characters are rejected before the regex is built.
        if ((pass != null) && (pass.Length < minPassLength))
        {
            return false;
        }

        // The lookaheads require at least one lowercase letter, one digit and one symbol from the
        // set #?!@$%^&*-, and the body requires minPassLength or more characters overall.
        Regex regex = new Regex(@"^(?=.*?[a-z])(?=.*?[0-9])(?=.*?[#?!@$%^&*-]).{8,}$", RegexOptions.IgnorePatternWhitespace);

        return regex.IsMatch(pass);
    }

    /// <summary>
    /// 해당되는 수치를 백분율로 변환합니다.
    /// </summary>
    /// <param name="total">전체 합</param>
    /// <param name="value">비율값</param>
    /// <returns></returns>
    public static float GetPercent(float total, float value)
    {
        // A zero total would divide by zero, so it returns 0; e.g. total 200 and value 50 give 25.
        if (total == 0 || value == 0)
            return 0;

        return ((value / total) * 100);
    }

    /// <summary>
    /// 비율에 따른 값을 출력합니다.
    /// </summary>
    /// <param name="total">전체합</param>
    /// <param name="percent">비율</param>
    /// <returns></returns>
    public static float GetPercentValue(float total, float percent)
    {
        // E.g. total 200 and percent 25 give 50; a zero total or percent returns 0 directly.
        if (total == 0 || percent == 0)
            return 0;

        return total * percent / 100;
    }

    /// <summary>
    /// 현재 날짜 반환
    /// </summary>
    /// <returns></returns>
    public static string GetNowDay()
    {
        // Uses local time.
        return System.DateTime.Now.ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// 현재 날짜 반환
    /// </summary>
    /// <returns></returns>
    public static string GetNowDay(string date)
    {
        // The argument is a DateTime format string applied to the local current time.
        return System.DateTime.Now.ToString(date);
    }


    /// <summary>
    /// 회전 각도를 가져옵니다. z축 기준
    /// </summary>
    /// <param name="from">오브젝트 위치</param>
    /// <param name="to">목표 위치</param>
    /// <returns></returns>
    public static float CalculateAngle(Vector3 from, Vector3 to)
    {
        // Measures the turn from world up to the from-to direction about the z axis, in 0 to 360;
        // a direction of (1,0,0) gives 270.
        return Quaternion.FromToRotation(Vector3.up, to - from).eulerAngles.z;
    }

    /// <summary>
    /// 벡터 3개로 각도를 구합니다.
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p0"></param>
    /// <param name="p2"></param>
    /// <returns></returns>
    public static float GetAngle(Vector2 p1, Vector2 p0, Vector2 p2)
    {
        // The Vector2 points convert to Vector3 with z = 0, so this is the unsigned angle at
        // vertex p0, from 0 to 180; p1 (1,0), p0 (0,0), p2 (0,1) give 90.
        Vector3 a = p1 - p0;
        Vector3 b = p2 - p0;
        return Vector3.Angle(a, b);
    }


    /// <summary>
    /// 2개의 벡터로 각도를 구합니다.
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <returns></returns>
    public static float GetAngle(Vector2 start, Vector2 end)
    {
        Vector2 v2 = end - start;
        // Atan2 gives -180 to 180, counterclockwise from +x; start (0,0) to end (0,-1) gives -90.
        return Mathf.Atan2(v2.y, v2.x) * Mathf.Rad2Deg;
    }


    /// <summary>
    /// 두 벡터 방향의 각도를 구합니다.
    /// 0 ~360도 범위로 연산됩니다.
    /// 방향은 시계 방향
    /// </summary>
    /// <param name="fwd"></param>
    /// <param name="targetDir"></param>
    /// <returns></returns>
    public float ContAngle(Vector3 fwd, Vector3 targetDir)
    {
        float angle = Vector3.Angle(fwd, targetDir);
        
        // Vector3.Angle is unsigned, so AngleDir with Vector3.left picks the side; a -1 result
        // turns an angle of 90 into 270.
        if (AngleDir(fwd, targetDir, Vector3.left) == -1)
        {
            angle = 360.0f - angle;
            // Results within 0.0001 of 360 are shifted down by 360 so a near-zero angle stays near
            // zero.
            if (angle > 359.9999f)
                angle -= 360.0f;
            return angle;
        }
        else
        {
            
            return angle;
        }
    }
    
    /// <summary>
    /// 오른쪽인지 왼쪽인지 판단합니다.
    /// </summary>
    /// <param name="fwd"></param>
    /// <param name="targetDir"></param>
    /// <param name="up"></param>
    /// <returns></returns>
    public int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        // The dot of the cross product with up gives the side: 1 or -1 by sign, and 0 when fwd and
        // targetDir are parallel or their cross product is perpendicular to up.
        float dir = Vector3.Dot(perp, up);

        if (dir > 0.0)
        {
            return 1;
        } else if (dir < 0.0)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }


    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        // Atan2 of the n-projected cross product over the dot product gives -180 to 180, positive
        // when v1 × v2 points along n.
        return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }


    /// <summary>
    /// EX 01:23 형태로 출력합니다.
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static string GetStringToTime(float time)
    {
        // E.g. 83.7 seconds gives minute 1 and seconds 23, printed "01:23"; minutes above 99 print
        // more digits.
        float minute = Mathf.FloorToInt(time / 60F);
        float seconds = Mathf.FloorToInt(time % 60);

        return string.Format("{0:00}:{1:00}", minute, seconds);
    }


    /// <summary>
    /// 텍스트 중간 잘라오기
    /// </summary>
    /// <param name="str"></param>
    /// <param name="begin"></param>
    /// <param name="end"></param>
    /// <returns></returns>
    public static string GetMiddleString(string str, string begin, string end)
    {
        if (string.IsNullOrEmpty(str))  return null;

        string ret = null;


        // Returns null when begin is absent; end is only searched after begin, and if missing the
        // rest of the string is returned, so "a[b]c" with "[" and "]" gives "b".
        if (str.IndexOf(begin) > -1)
        {
            str = str.Substring(str.IndexOf(begin) + begin.Length);

            if (str.IndexOf(end) > -1)
            {
                ret = str.Substring(0, str.IndexOf(end));
            }
            else
            {
                ret = str;
            }
        }

        return ret;
    }


    /// <summary>
    /// 초를 분 : 초에서 사용할 수 있도록 한다.
    /// </summary>
    public static string GetTimeToText(float cur_time)
    {
        // Same arithmetic and format as GetStringToTime.
        float minute = Mathf.FloorToInt(cur_time / 60);
        float second = Mathf.FloorToInt(cur_time % 60);

        return string.Format("{0:00}:{1:00}", minute, second);
    }


    /// <summary>
    /// 초를 분 초로 변환합니다.
    /// </summary>
    /// <param name="cur_time"></param>
    /// <param name="minute"></param>
    /// <param name="second"></param>
    public static void OutOfMinSecond(float cur_time, out float minute, out float second)
    {
        // Both outputs are whole numbers held as floats.
        minute = Mathf.FloorToInt(cur_time / 60);
        second = Mathf.FloorToInt(cur_time % 60);
    }


    /// <summary>
    /// 구면좌표계를 Vector로 한다.
    /// 속도, 2차원 평면각, 3차원 방향각
    /// </summary>
    /// <param name="vel"></param>
    /// <param name="angle"></param>
    /// <param name="inc"></param>
    /// <returns></returns>
    public static Vector3 SphereToVector(float vel, float angle, float inc)
    {
        // airfactor is 1 at speeds of 2 or less, 0 at 5 or more and linear between, so 3.5 gives
        // 0.5; it enlarges the pitch by up to double at low speed.
        float airfactor = 1 - Mathf.Max(0, Mathf.Min(1, (vel - 2) / 3));
        Quaternion leftright = Quaternion.Euler(0, angle, 0);
        Quaternion updown = Quaternion.Euler(-inc * (1 + airfactor), 0, 0);

        // The pitch is applied first, then the yaw, so the elevation holds in any direction;
        // negative x rotation raises +z, so vel 10, angle 0, inc 30 give (0, 5, 8.66).
        return leftright * updown * new Vector3(0f, 0f, vel);
    }


    /// <summary>
    /// Distance from flat world
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <returns></returns>
    public static float GetFlatDistance(Vector3 v1, Vector3 v2)
    {
        Vector3 v1f = v1;
        Vector3 v2f = v2;

        // Dropping height measures only the XZ distance, so (0,5,0) and (3,0,4) are 5 apart.
        v1f.y = 0;
        v2f.y = 0;

        return Vector3.Distance(v1f, v2f);
    }


    /// <summary>
    /// 오브젝트간 나의 앞뒤 방향이 어떤 방향인지 판단.
    /// 위치는 +,-로 판단한다.
    /// </summary>
    /// <param name="A">기본 위치</param>
    /// <param name="B">방향</param>
    /// <returns></returns>
    public static float GetDirection_Float(GameObject A, GameObject B)
    {
        // B's position in A's local space; the returned x is positive when B is to A's right and
        // negative to its left.
        Vector3 dirV3 = A.transform.InverseTransformPoint(B.transform.position);

        return dirV3.x;
    }


    /// <summary>
    /// 오브젝트간 나의 앞뒤 방향이 어떤 방향인지 판단
    /// </summary>
    /// <param name="A">기본 위치</param>
    /// <param name="B">방향</param>
    /// <returns></returns>
    public static float GetDirection_Float(Transform A, Transform B)
    {
        // Uses world positions as directions from the origin, so the y component of their cross
        // product gives the side of B relative to A about the world y axis, and is zero when they
        // line up with the origin.
        Vector3 dirV3 = Vector3.Cross(A.position.normalized, B.position.normalized);

        return dirV3.y;
    }


    /// <summary>
    /// 문자열을 벡터로 변환해서 반환. 
    /// </summary>
    /// <param name="sVector"></param>
    /// <returns></returns>
    public static Vector3 StringToVector3(string sVector)
    {
        // Remove the parentheses 
        // 괄호가 있으면 삭제하도록 한다. 
        char[] cTrimChars = { ' ', '(', ')' };
        // Only the ends are trimmed; the text is then split on commas and the first three parts
        // are parsed with a dot for the decimal point, as Vector3 prints them, so "(1.5, 2, 3)"
        // gives (1.5, 2, 3), extra parts are ignored, and fewer than three throw.
        sVector = sVector.Trim(cTrimChars);

        // split the items
        string[] sArray = sVector.Split(',');

        // store as a Vector3
        Vector3 result = new Vector3(
            float.Parse(sArray[0], CultureInfo.InvariantCulture),
            float.Parse(sArray[1], CultureInfo.InvariantCulture),
            float.Parse(sArray[2], CultureInfo.InvariantCulture));
        return result;
    }

    /// <summary>
    /// 단위타입에 맞게 변환하여 반환한다.
    /// </summary>
    public static string GetUnit(E_UNIT type, double v = 0, int Decimal = 1)
    {
        string ret = "";

        switch (type)
        {
            case E_UNIT.E_Meter:
                // "N" plus Decimal adds group separators and that many decimals, so 1234.56 with
                // N1 gives "1,234.6m" in cultures using comma grouping.
                ret = v.ToString("N" + Decimal.ToString()) + "m";
                break;
            case E_UNIT.E_MeterPerS:
                ret = v.ToString("N" + Decimal.ToString()) + "m/s";
                break;
            case E_UNIT.E_Degree:
                ret = v.ToString("N" + Decimal.ToString()) + "˚";
                break;
            case E_UNIT.E_Rpm:
                ret = v.ToString("N" + Decimal.ToString()) + "rpm";
                break;
            case E_UNIT.E_MilePerH:
                // The conversion cases pass the raw value as text to UnitConverter and append the
                // suffix; Decimal is not used for them.
                ret = UnitConverter.MPStoMPH(v.ToString()) + "mph";
                break;
            case E_UNIT.E_KilPerH:
                ret = UnitConverter.MPStoKPH(v.ToString()) + "km/h";
                break;
            case E_UNIT.E_RPMHOR:
                string dir = "";
                // The sign picks the letter and only the magnitude is printed, so -350 gives
                // "R350.0rpm".
                if (v < 0)
                    dir = "R";
                else if (v > 0)
                    dir = "L";
                else
                    dir = "";
                ret = dir + (Math.Abs(v)).ToString("N" + Decimal.ToString()) + "rpm";
                break;
            case E_UNIT.E_Yard:
                ret = UnitConverter.MetersToYards(v.ToString()) + "y";
                break;
            case E_UNIT.E_Feet:
                ret = UnitConverter.MetersToFeet(v.ToString()) + "ft";
                break;
        }

        // A type not handled by the switch returns an empty string.
        return ret;
    }

    public static string GetUnit(E_UNIT type, double v, int size, int Decimal = 1)
    {
        string ret = "";

        switch (type)
        {
            case E_UNIT.E_Meter:
                // The unit text goes inside a TextMeshPro size tag with a leading space; size 20
                // gives "12.3<size=20> m</size>".
                ret = v.ToString("N" + Decimal.ToString()) + string.Format("<size={0}> m</size>", size);
                break;
            case E_UNIT.E_MeterPerS:
                ret = v.ToString("N" + Decimal.ToString()) + string.Format("<size={0}> m/s</size>", size);
                break;
            case E_UNIT.E_Degree:
                ret = v.ToString("N" + Decimal.ToString()) + string.Format("<size={0}> ˚</size>", size);
                break;
            case E_UNIT.E_Rpm:
                ret = v.ToString("N" + Decimal.ToString()) + string.Format("<size={0}> rpm</size>", size);
                break;
            case E_UNIT.E_MilePerH:
                ret = UnitConverter.MPStoMPH(v.ToString()) + string.Format("<size={0}> mph</size>", size);
                break;
            case E_UNIT.E_KilPerH:
                ret = UnitConverter.MPStoKPH(v.ToString()) + string.Format("<size={0}> km/h</size>", size);
                break;
            case E_UNIT.E_Yard:
                ret = UnitConverter.MetersToYards(v.ToString()) + string.Format("<size={0}> y</size>", size);
                break;
            case E_UNIT.E_Feet:
                ret = UnitConverter.MetersToFeet(v.ToString()) + string.Format("<size={0}> ft</size>", size);
                break;
            case E_UNIT.E_RPMHOR:
                string dir = "";
                if (v < 0)
                    dir = "R";
                else if (v > 0)
                    dir = "L";
                else
                    dir = "";
                ret = dir + (Math.Abs(v)).ToString("N" + Decimal.ToString()) + string.Format("<size={0}> rpm</size>", size);
                break;
        }
        return ret;
    }

    public static string GetDistanceString(double vx, double vz)
    {
        // E.g. 3 and 4 give "5.0m".
        return GetUnit(E_UNIT.E_Meter, GetDistance(vx, vz));
    }

    public static double GetDistance(double vx, double vz)
    {
        // Hypotenuse of the two components.
        return Math.Sqrt(Math.Pow(vx, 2) + Math.Pow(vz, 2));
    }

    /// <summary>
    /// value가 low와 high 사이에 있는지 판단한다.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="low"></param>
    /// <param name="high"></param>
    /// <returns></returns>
    public static bool GetBetweenValue(float value, float low, float high)
    {
        // Both bounds are inclusive, and a low above high always gives false.
        if (value <= high && value >= low)
            return true;
        else
            return false;
    }

}
