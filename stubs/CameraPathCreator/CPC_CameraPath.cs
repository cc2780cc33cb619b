// Stand-in for the camera path plug-in: moves a camera object through the points of its path.
using System.Collections.Generic;
using UnityEngine;

public class CPC_CameraPath : MonoBehaviour
{
    public struct Point
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public List<Point> points = new List<Point>();
    public GameObject cameraObject;

    private float playTime;
    private float time;
    private bool playing;

    /// <summary>Moves the camera from the first point through each in turn, the whole path in seconds.</summary>
    public void PlayPath(float seconds)
    {
        playTime = seconds;
        time = 0;
        playing = true;
    }

    /// <summary>Leaves the camera where it is.</summary>
    public void StopPath()
    {
        playing = false;
    }

    void Update()
    {
        if (!playing || points.Count < 2)
            return;
        time += Time.deltaTime;
        float along = Mathf.Min(1f, time / playTime) * (points.Count - 1);
        int index = System.Math.Min((int)along, points.Count - 2);
        cameraObject.transform.SetPositionAndRotation(Vector3.Lerp(points[index].position, points[index + 1].position, along - index),
            Quaternion.Slerp(points[index].rotation, points[index + 1].rotation, along - index));
        if (time >= playTime)
            playing = false;
    }
}
