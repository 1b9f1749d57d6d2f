/*
 * Holds the score, error count, drag state and difficulty as statics that every script reads and
 * writes.
 */
using UnityEngine;

public class StaticManager : MonoBehaviour {

    public static float points;
    public static float errors;
    public static bool isGripping;

    //difficulty
    public static float level = 1;
    public static float speed = 5;
    public static float mass = 10;
    public static float waitForIt = 3;
}
