/*
 * A UIPanel subclass that adds no members of its own.
 */
using UnityEngine;

public class PVPPanel : UIPanel
{
}
