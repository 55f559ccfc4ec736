/*
 * Spawns arrow prefabs in four lanes on a timer and shows the end-of-round buttons when the run
 * finishes. Start hides the buttons and launches SpawnArrows, which waits, calls Spawn once per
 * interval until the cap is reached, then reactivates them. Spawn only picks a lane and sets the
 * arrow's key; ArrowFall handles movement and scoring.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Falling : MonoBehaviour
{
    public GameObject downA;

    private Vector3 downPos = new Vector3(-3, 2, 0);
    private Vector3 upPos = new Vector3(2.5f, 2, 0);
    private Vector3 rightPos = new Vector3(8, 2, 0);
    private Vector3 leftPos = new Vector3(-8, 2, 0);
    
    private Quaternion downRot = Quaternion.Euler(0, 0, 90);
    private Quaternion upRot = Quaternion.Euler(0, 0, 270);
    private Quaternion leftRot = Quaternion.Euler(0, 0, 0);
    private Quaternion rightRot = Quaternion.Euler(0, 0, 180);

    public float waitTime;
    public float minimumWaitTime = 0.3f;
    public float difficultyIncreaseRate = 0.00001f;

    private int totalArrowsSpawned = 0;
    public int maxTotalArrows = 120;
    public Material myMaterial;

    public int score;
    public TMP_Text ScoreCount;

    public GameObject TitleScreenButton;
    public GameObject RestartButton;

    // Start is called before the first frame update
    void Start()
    {
        // Overrides any Inspector value, so the first gap between arrows is 1.5 seconds minus one
        // decrement.
        waitTime = 1.5f;
        StartCoroutine(SpawnArrows());
        score = 0;
        // Both buttons stay hidden during play; SpawnArrows turns them back on at the end.
        if (TitleScreenButton.activeSelf || RestartButton.activeSelf)
        {
            TitleScreenButton.SetActive(false);
            RestartButton.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
    void Spawn()
    {
        // The int overload excludes the maximum, so the index is 0 to 3 and exactly one branch
        // below runs.
        int randomIndex = Random.Range(0, 4);
        if (randomIndex == 0)
        {
            // Each lane pairs a fixed position and rotation with a key, and the rotation is one of
            // the four angles ArrowFall moves on; e.g. index 0 spawns at x -8 with 0 degrees and
            // LeftArrow.
            GameObject arrow = Instantiate(downA, leftPos, leftRot);
            // The prefab must carry an ArrowFall component, or this lookup returns null and the
            // key assignment throws.
            ArrowFall arrowFall = arrow.GetComponent<ArrowFall>();
            arrowFall.assignedKey = KeyCode.LeftArrow;
        }
        if (randomIndex == 1)
        {
            GameObject arrow = Instantiate(downA, downPos, downRot);
            ArrowFall arrowFall = arrow.GetComponent<ArrowFall>();
            arrowFall.assignedKey = KeyCode.DownArrow;
        }
        if (randomIndex == 2)
        {
            GameObject arrow = Instantiate(downA, upPos, upRot);
            ArrowFall arrowFall = arrow.GetComponent<ArrowFall>();
            arrowFall.assignedKey = KeyCode.UpArrow;
        }
        if (randomIndex == 3)
        {
            GameObject arrow = Instantiate(downA, rightPos, rightRot);
            ArrowFall arrowFall = arrow.GetComponent<ArrowFall>();
            arrowFall.assignedKey = KeyCode.RightArrow;
        }
    }
    
    /// <summary>
    /// Spawning starts after an 8 second delay and stops after maxTotalArrows arrows.
    /// </summary>
    IEnumerator SpawnArrows()
    {
        yield return new WaitForSeconds(8f);
        while (totalArrowsSpawned < maxTotalArrows)
        {
            Spawn();
            totalArrowsSpawned++;

            // The interval shrinks by difficultyIncreaseRate per arrow and never drops below
            // minimumWaitTime; with 1.5 and 0.00001, 120 arrows bring it only to 1.4988.
            waitTime = Mathf.Max(minimumWaitTime, waitTime - difficultyIncreaseRate);
            yield return new WaitForSeconds(waitTime);
        }
        Debug.Log("loop ended");
        // Reached only once the cap is hit; with the defaults that is after 120 arrows.
        TitleScreenButton.SetActive(true);
        RestartButton.SetActive(true);
    }
}
