/*
 * Holds the application version string in a public static field.
 */
using UnityEngine;

public class Version
{
	//production
	public static string version = "2.3.00";
}
