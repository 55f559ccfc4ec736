/*
 * Moves an arrow up its lane and scores it when its key is pressed during contact. Collisions set
 * the judgement flag. Update checks the flag and the key, then sends points based on the arrow's
 * height to the ScoreManager singleton.
 */
using UnityEngine;
using TMPro;

public class ArrowFall : MonoBehaviour
{
    public KeyCode assignedKey;

    private bool isInJudgementZone = false;
    public float angleZ;
    public bool hitme;
    public float mySpeed = 5f;

    void Start()
    {
        // Read once, so later rotation changes don't change which branch Update takes.
        angleZ = transform.eulerAngles.z;
        hitme = false;
    }
    void Update()
    {
        // Translate uses local space, so for each of these four angles the arrow moves world-up;
        // e.g. at 270 degrees local -x points up. Any other angle leaves it still.
        if (angleZ == 90f)
        {
            transform.Translate(mySpeed * Time.deltaTime, 0, 0);
        }
        else if(angleZ == 0f)
        {
            transform.Translate(0, mySpeed * Time.deltaTime, 0);
        }
        else if (angleZ == 180f)
        {
            transform.Translate(0, -mySpeed * Time.deltaTime, 0);
        }
        else if (angleZ == 270f)
        {
            transform.Translate(-mySpeed * Time.deltaTime, 0, 0);
        }

        if (isInJudgementZone && Input.GetKeyDown(assignedKey))
        {
            int points = CalculatePoints();
            ScoreManager.Instance.AddScore(points);
            Destroy(gameObject);
        }
    }
    int CalculatePoints()
    {
        // Points come from world height: y 6.0 gives 2, 7.0 gives 5, 9.0 gives 1, and anything
        // outside 5.5 to 9.5 gives 0.
        if (gameObject.transform.position.y >= 5.5 && gameObject.transform.position.y <= 6.5)
        {
            return 2;  // Perfect
        }
        else if (gameObject.transform.position.y > 6.5 && gameObject.transform.position.y <= 7.5)
        {
            return 5;  // Amazing
        }
        else if (gameObject.transform.position.y > 7.5 && gameObject.transform.position.y <= 8.5)
        {
            return 3;  // Great
        }
        else if (gameObject.transform.position.y > 8.5 && gameObject.transform.position.y <= 9.5)
        {
            return 1;  // Good
        }
        else
        {
            return 0;
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        isInJudgementZone = true;
    }
    private void OnCollisionStay(Collision collision)
    {
    }
    private void OnCollisionExit(Collision collision)
    {
        // Losing contact before the key press removes the arrow without points.
        isInJudgementZone = false;
        Destroy(gameObject);
        Debug.Log("Oops!");
    }
}
