/*
 * Labels a collider with a floor type string, which FootstepsPlayer matches against its FloorSound
 * names.
 */
using UnityEngine;

public class FloorSoundType : MonoBehaviour
{
    public string floorType;
}
