/*
 * Moves gameCamera along a chain of keyframes, each a position plus the rotation at the same
 * index. AddPoint and the Remove methods keep both lists in step. PlayPath sets the seconds per
 * segment and starts playback. Update blends from node currentIndex to the next and steps on each
 * time timePerNode elapses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SonicBloom.Koreo;

public class LinearCamera : MonoBehaviour
{
    public List<Vector3> positions = new List<Vector3>();
    public List<Quaternion> orientations = new List<Quaternion>();
    public GameObject gameCamera;
    public float timePerNode = 1;

    private float time;
    private GameObject dummy;
    private int currentIndex;

    private bool playing;

    public float spinSpeed;

    public void AddPoint(Vector3 position, Quaternion rotation)
    {
        positions.Add(position);
        orientations.Add(rotation);
    }

    public void RemovePointLast()
    {
        positions.RemoveAt(positions.Count-1);
        orientations.RemoveAt(orientations.Count - 1);
    }

    public void RemovePointFirst()
    {
        positions.RemoveAt(0);
        orientations.RemoveAt(0);
    }

    void Start()
    {
        currentIndex = 0;
        time = 0;
    }

    void Update()
    {
        if (playing)
        {
            // Mismatched list lengths or an index past the end make Update do nothing; the index
            // stays where it is.
            if (positions.Count != orientations.Count)
            {
                return;
            }
            if (currentIndex >= positions.Count)
            {
                return;
            }
            if (positions.Count < 2)
            {
                gameCamera.transform.position = positions[currentIndex];
                gameCamera.transform.rotation = orientations[currentIndex];
                return;
            }
            if (currentIndex + 1 < positions.Count)
            {
                Vector3 newPos = Vector3.Lerp(positions[currentIndex], positions[currentIndex + 1], time / timePerNode);
                Quaternion newRot = Quaternion.Slerp(orientations[currentIndex], orientations[currentIndex + 1], time / timePerNode);

                if (spinSpeed != 0)
                {
                    // The camera rolls about its current forward axis by spinSpeed*time degrees.
                    // Because time restarts at each node, the roll drops back to zero at every
                    // node change.
                    newRot = Quaternion.AngleAxis(spinSpeed * time, gameCamera.transform.forward) * newRot;
                }

                gameCamera.transform.position = newPos;
                gameCamera.transform.rotation = newRot;
            }
            else
            {
                // The last node is reached: the camera ends exactly on it.
                gameCamera.transform.position = positions[currentIndex];
                gameCamera.transform.rotation = orientations[currentIndex];
            }
            time += Time.deltaTime;
            // Leftover time beyond timePerNode is dropped at each step. On the last node the index
            // still advances after one more period, reaching Count, and from then on the camera is
            // no longer updated.
            if (time / timePerNode >= 1)
            {
                time = 0;
                currentIndex += 1;
            }
        }
    }

    /// <summary>
    /// Neither currentIndex nor time is reset, so playing after StopPath resumes where playback
    /// stopped.
    /// </summary>
    public void PlayPath(float playTime)
    {
        timePerNode = playTime;
        playing = true;
    }

    public void StopPath()
    {
        playing = false;
    }
}
