/*
 * Data for one trick: start stance, obstacle text, rotation in degrees per axis, and length.
 */
using UnityEngine;

public class TrickVO 
{
    public string startStance;

    public string obstacleUsage;

    public Vector3 rotations;
    public float length;

}
