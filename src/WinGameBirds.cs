/*
 * Plays the victory flock: waves of birds that fly in from both sides, turn, and fly out again.
 * ActivateBirds shuffles the spawn and target points, spawns one right and one left bird per
 * index, starts a LerpPosition coroutine for each, and schedules itself again after about
 * waveTime. Unless infinite is set, count limits the number of waves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WinGameBirds : MonoBehaviour
{
    public float speed;
    public int numberOfBirds;
    public bool infinite;

    public int waves;
    public float waveTime;
    int count = 0;

    public Transform[] rightPos;
    public Transform[] rightFinalPos;
    public Transform[] leftPos;
    public Transform[] leftFinalPos;

    public GameObject birdWin;
    public GameObject ararinhaWin;

    public GameObject winCamera;

    void Start()
    {
        
    }

    public void ActivateBirds() {

        // count starts at 0 and grows after each wave, so with waves set to 2, three waves run
        // (count 0, 1, 2) before stopping; with infinite set the count never grows and waves
        // repeat.
        if (count > waves) return;

        winCamera.SetActive(true);
        // The arrays are shuffled together so each start point keeps its own final point.
        Shuffle(rightPos, rightFinalPos, leftPos, leftFinalPos);

        // numberOfBirds must not exceed the length of any of the four arrays, since index i reads
        // all of them.
        for (int i = 0; i < numberOfBirds; i++)
        {
            // Each side picks birdWin or ararinhaWin with even chance, so every index spawns one
            // bird on each side.
            if(Random.Range(0,2) == 0)
            {
                // Duration is distance over a speed varied by ±10%: 8 units at speed 4 take
                // between about 1.82 and 2.22 seconds.
                float duration = Vector2.Distance(rightPos[i].position, rightFinalPos[i].position) / (speed * Random.Range(.9f, 1.1f));
                // Spawned as a child of the start point with worldPositionStays false, so the
                // prefab's position is applied in that point's local space.
                GameObject g = Instantiate(birdWin, rightPos[i], false);
                // The exit target is a random point on the other side; its index range uses
                // rightPos.Length, so leftFinalPos needs at least that many entries.
                StartCoroutine(LerpPosition(g, rightFinalPos[i].position, leftFinalPos[Random.Range(0, rightPos.Length)].position, duration));


                if (Random.Range(0, 2) == 0)
                {
                    duration = Vector2.Distance(leftPos[i].position, leftFinalPos[i].position) / (speed * Random.Range(.9f, 1.1f));
                    GameObject g2 = Instantiate(birdWin, leftPos[i], false);
                    StartCoroutine(LerpPosition(g2, leftFinalPos[i].position, rightFinalPos[Random.Range(0, rightPos.Length)].position, duration));
                }
                else
                {
                    duration = Vector2.Distance(leftPos[i].position, leftFinalPos[i].position) / (speed * Random.Range(.9f, 1.1f));
                    GameObject g2 = Instantiate(ararinhaWin, leftPos[i], false);
                    StartCoroutine(LerpPosition(g2, leftFinalPos[i].position, rightFinalPos[Random.Range(0, rightPos.Length)].position, duration));
                }
            }
            else
            {
                float duration = Vector2.Distance(rightPos[i].position, rightFinalPos[i].position) / (speed * Random.Range(.9f, 1.1f));
                GameObject g = Instantiate(ararinhaWin, rightPos[i], false);
                StartCoroutine(LerpPosition(g, rightFinalPos[i].position, leftFinalPos[Random.Range(0, rightPos.Length)].position, duration));

                if (Random.Range(0, 2) == 0)
                {
                    duration = Vector2.Distance(leftPos[i].position, leftFinalPos[i].position) / (speed * Random.Range(.9f, 1.1f));
                    GameObject g2 = Instantiate(birdWin, leftPos[i], false);
                    StartCoroutine(LerpPosition(g2, leftFinalPos[i].position, rightFinalPos[Random.Range(0, rightPos.Length)].position, duration));
                }
                else
                {
                    duration = Vector2.Distance(leftPos[i].position, leftFinalPos[i].position) / (speed * Random.Range(.9f, 1.1f));
                    GameObject g2 = Instantiate(ararinhaWin, leftPos[i], false);
                    StartCoroutine(LerpPosition(g2, leftFinalPos[i].position, rightFinalPos[Random.Range(0, rightPos.Length)].position, duration));
                }
            }
        }

        if(!infinite)
            count++;

        // Re-invoking itself keeps waves coming; the guard at the top ends the chain.
        Invoke("ActivateBirds", waveTime * Random.Range(.9f, 1.1f));
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Flies the bird to its first target in duration, then turns it 180 degrees around y and flies
    /// it to the second target over twice as long before destroying it. Each leg snaps to its
    /// target at the end, since time / duration stops short of 1.
    /// </summary>
    IEnumerator LerpPosition(GameObject bird, Vector3 targetPosition, Vector3 targetPosition2, float duration)
    {
        float time = 0;
        Vector3 startPosition = bird.transform.position;

        while (time < duration)
        {

            bird.transform.position = Vector3.Lerp(startPosition, targetPosition, time / duration);
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        bird.transform.position = targetPosition;
        bird.transform.Rotate(Vector3.up * 180);
        // Only the first child's layer is changed for the return leg.
        bird.transform.GetChild(0).gameObject.layer = 6;

        duration *= 2;
        time = 0;
        startPosition = bird.transform.position;

        while (time < duration)
        {

            bird.transform.position = Vector3.Lerp(startPosition, targetPosition2, time / duration);
            time += Time.deltaTime;
            yield return null;
        }
        bird.transform.position = targetPosition2;
        Destroy(bird);
        
    }

    /// <summary>
    /// Fisher-Yates shuffle that applies one permutation to all four arrays; the other three must
    /// be at least as long as array1.
    /// </summary>
    void Shuffle(Transform[] array1, Transform[] array2, Transform[] array3, Transform[] array4)
    {
        for (int i = 0; i < array1.Length; i++)
        {
            int rnd = Random.Range(i, array1.Length);
            Transform temp = array1[i];
            array1[i] = array1[rnd];
            array1[rnd] = temp;

            temp = array2[i];
            array2[i] = array2[rnd];
            array2[rnd] = temp;

            temp = array3[i];
            array3[i] = array3[rnd];
            array3[rnd] = temp;

            temp = array4[i];
            array4[i] = array4[rnd];
            array4[rnd] = temp;
        }
    }
}
