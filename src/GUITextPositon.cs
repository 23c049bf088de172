/*
 * Places an object named ScoreText at (30, 30, 0) on start.
 */
using UnityEngine;

public class GUITextPositon : MonoBehaviour
{
    void Start()
    {
        if (gameObject.name == "ScoreText")
            transform.position = new Vector3(30, 30, 0);

    }
    void Update ()
    {
	
	}
}
