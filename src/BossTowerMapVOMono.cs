/*
 * Component that only holds a BossTowerMapVO reference on a game object.
 */
using UnityEngine;

public class BossTowerMapVOMono : MonoBehaviour
{
    public BossTowerMapVO vo;
}
