/*
 * Holds a background texture and a set of reference transforms.
 */
using UnityEngine;

public class ZodiacGraph : MonoBehaviour
{
    public OTA_UITexture otaBackground;
    public Transform[] references;
}
