/*
 * Loads and saves ball and surface physics values as "key:value" lines in BallParam.txt under the
 * streaming assets folder. GetPhysics rereads the file on every call, creating it with default
 * values first if it is missing. Lines are matched by key text, not by position, so the write
 * order in SaveBallParam does not matter to the loader.
 */
using UnityEngine;
using System.Globalization;
using System.IO;

public class PhysicConfig
{
    static private string strFullDataPath = Application.streamingAssetsPath + "/BallParam.txt";
    private static st_Physic m_physic;

    /// <summary>
    /// Always reloads from disk first, so it returns what the file holds now, including changes
    /// just written by SaveBallParam.
    /// </summary>
    public static st_Physic GetPhysics()
    {
        LoadPhysicParam();
        return m_physic;
    }

    public static void LoadPhysicParam()
    {
        // Starts from a new st_Physic on each load, so a key missing from the file is not carried
        // over from an earlier load.
        m_physic = new st_Physic();
        if (File.Exists(strFullDataPath) == false)
        {
            CreateBallParam();
        }

        string[] lines = File.ReadAllLines(strFullDataPath);

        for (int i = 0; i < lines.Length; i++)
        {
            // Trims only spaces and tabs at the ends of the line.
            char[] trimChars = { ' ','\t'};
            lines[i] = lines[i].Trim(trimChars);

            // A blank line splits into a single empty string, matches no key and is skipped. A
            // line that matches a key but has no ':' has no result[1], and the Parse call throws.
            string[] result = lines[i].Split(':');
            // Keys are matched with Contains, so a key whose text contains another key's text
            // takes the first branch in this chain that matches it. A new key should be checked
            // against the existing ones.
            if (result[0].Contains("중력"))
            {
                // The file holds numbers with a dot, as the defaults are written, whatever the
                // machine's culture: the writes in SaveBallParam format them the same way.
                m_physic.Gravity = float.Parse(result[1], CultureInfo.InvariantCulture);
            }
            else if (result[0].Contains("공기저항"))
            {
                m_physic.Drag = float.Parse(result[1], CultureInfo.InvariantCulture);
            }
            else if (result[0].Contains("공의질량"))
            {
                m_physic.Mass = float.Parse(result[1], CultureInfo.InvariantCulture);
            }
            else if (result[0].Contains("회전저항"))
            {
                m_physic.AngularDrag = float.Parse(result[1], CultureInfo.InvariantCulture);
            }
            else if (result[0].Contains("그린마찰력"))
            {
                m_physic.GreenFriction = float.Parse(result[1], CultureInfo.InvariantCulture);
            }
            else if (result[0].Contains("그린바운스"))
            {
                m_physic.GreenBounce = float.Parse(result[1], CultureInfo.InvariantCulture);
            }
            else if (result[0].Contains("러프마찰력"))
            {
                m_physic.RoughFriction = float.Parse(result[1], CultureInfo.InvariantCulture);
            }
            else if (result[0].Contains("러프바운스"))
            {
                m_physic.RoughBounce = float.Parse(result[1], CultureInfo.InvariantCulture);
            }
            else if (result[0].Contains("벙커마찰력"))
            {
                m_physic.BunkerFriction = float.Parse(result[1], CultureInfo.InvariantCulture);
            }
            else if (result[0].Contains("벙커바운스"))
            {
                m_physic.BunkerBounce = float.Parse(result[1], CultureInfo.InvariantCulture);
            }
            else if (result[0].Contains("에이프론마찰력"))
            {
                m_physic.ApronFriction = float.Parse(result[1], CultureInfo.InvariantCulture);
            }
            else if (result[0].Contains("에이프론바운스"))
            {
                m_physic.ApronBounce = float.Parse(result[1], CultureInfo.InvariantCulture);
            }
            else if (result[0].Contains("페어웨이마찰력"))
            {
                m_physic.FairwayFriction = float.Parse(result[1], CultureInfo.InvariantCulture);
            }
            else if (result[0].Contains("페어웨이바운스"))
            {
                m_physic.FairwayBounce = float.Parse(result[1], CultureInfo.InvariantCulture);
            }
            else if (result[0].Contains("공마찰력"))
            {
                m_physic.BallFriction = float.Parse(result[1], CultureInfo.InvariantCulture);
            }
            else if (result[0].Contains("공바운스"))
            {
                m_physic.BallBounce = float.Parse(result[1], CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>
    /// Overwrites the whole file with all sixteen keys in one pass.
    /// </summary>
    public static void SaveBallParam(st_Physic p)
    {
        StreamWriter writer = File.CreateText(strFullDataPath);
        writer.WriteLine("중력:" + p.Gravity.ToString(CultureInfo.InvariantCulture));
        writer.WriteLine("공기저항:" + p.Drag.ToString(CultureInfo.InvariantCulture));
        writer.WriteLine("공의질량:" + p.Mass.ToString(CultureInfo.InvariantCulture));
        writer.WriteLine("회전저항:" + p.AngularDrag.ToString(CultureInfo.InvariantCulture));
        writer.WriteLine("공마찰력:" + p.BallFriction.ToString(CultureInfo.InvariantCulture));
        writer.WriteLine("공바운스:" + p.BallBounce.ToString(CultureInfo.InvariantCulture));
        writer.WriteLine("그린마찰력:" + p.GreenFriction.ToString(CultureInfo.InvariantCulture));
        writer.WriteLine("그린바운스:" + p.GreenBounce.ToString(CultureInfo.InvariantCulture));
        writer.WriteLine("러프마찰력:" + p.RoughFriction.ToString(CultureInfo.InvariantCulture));
        writer.WriteLine("러프바운스:" + p.RoughBounce.ToString(CultureInfo.InvariantCulture));
        writer.WriteLine("벙커마찰력:" + p.BunkerFriction.ToString(CultureInfo.InvariantCulture));
        writer.WriteLine("벙커바운스:" + p.BunkerBounce.ToString(CultureInfo.InvariantCulture));
        writer.WriteLine("페어웨이마찰력:" + p.FairwayFriction.ToString(CultureInfo.InvariantCulture));
        writer.WriteLine("페어웨이바운스:" + p.FairwayBounce.ToString(CultureInfo.InvariantCulture));
        writer.WriteLine("에이프론마찰력:" + p.ApronFriction.ToString(CultureInfo.InvariantCulture));
        writer.WriteLine("에이프론바운스:" + p.ApronBounce.ToString(CultureInfo.InvariantCulture));

        // Close flushes the buffered lines to disk; the values are not in the file until it runs.
        writer.Close();
    }

    /// <summary>
    /// Writes the default values, and only runs when the file is missing.
    /// </summary>
    private static void CreateBallParam()
    {
        StreamWriter writer = File.CreateText(strFullDataPath);
        writer.WriteLine("중력:-9.81");
        writer.WriteLine("공기저항:0.6");
        writer.WriteLine("공의질량:0.6");
        writer.WriteLine("회전저항:10");
        writer.WriteLine("공마찰력:0.1");
        writer.WriteLine("공바운스:0.4");
        writer.WriteLine("그린마찰력:0.1");
        writer.WriteLine("그린바운스:0.6");
        writer.WriteLine("러프마찰력:0.8");
        writer.WriteLine("러프바운스:0.2");
        writer.WriteLine("벙커마찰력:1");
        writer.WriteLine("벙커바운스:0");
        writer.WriteLine("페어웨이마찰력:0.1");
        writer.WriteLine("페어웨이바운스:0.4");
        writer.WriteLine("에이프론마찰력:0.7");
        writer.WriteLine("에이프론바운스:0.6");
        writer.Close();
    }
}
