/*
 * Adds no behaviour beyond the base class's enable-time setup.
 */
using Cinemachine;
using UnityEngine;

public class CineCamTopLook : CineCamBase
{
}
