/*
 * Update counts down a randomized timer and spawns food until spawning is paused. Each food is
 * marked right or wrong, and right food moves at its own speed. A food is right by a percentage
 * roll, or it is forced right after rightFoodPitch misses. A forced food's slices are the "pitch":
 * the denominator of the first bird found that is not full. When no hungry bird exists, the pitch
 * is 0 and no food spawns. SetSpawnFoods must be called first to set the rates and start spawning.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnFoods : MonoBehaviour
{
    public List<GameObject> foodList = new List<GameObject>();
    public GameObject food;
    public Transform foodSpawnPos;
    public float foodMaxY;
    public float foodMinY;

    private int rightFoodPitchTimer;
    public int rightFoodPitch = 4;

    private float foodSpawnRate;
    private float foodRightChance;
    private float foodRightSpeed;
    private float foodWrongSpeed;

    private float foodRateTimer;
    private bool isSpawning;
    private List<int> foodDenominators = new List<int>();

    public bool collision = true;

    bool firstOneWrong = false;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isSpawning)
        {
            foodRateTimer -= Time.deltaTime;
            if (foodRateTimer <= 0)
            {
                SpawnFood();
                // The interval is the base period times a random factor from 0.5 to 1.5. At a rate
                // of 2 per second, that is 0.5 s times the factor, so about 0.25 to 0.75 s. A rate
                // of 0 makes the float division infinite, so no further food spawns.
                foodRateTimer = 1 / foodSpawnRate * Random.Range(0.5f, 1.5f);
            }
        }
    }

    /// <summary>
    /// Makes the next random roll produce wrong food. The flag is cleared at the end of a normal
    /// spawn, but the forced-right path returns before clearing it.
    /// </summary>
    public void FirstFoodIsWrong()
    {
        firstOneWrong = true;

    }
    public void SetSpawnFoods(float foodSRate, float foodRChance, float foodRSpeed, float foodWSpeed, List<int> foodD)
    {
        foodSpawnRate = foodSRate;
        foodRightChance = foodRChance;
        foodRightSpeed = foodRSpeed;
        foodWrongSpeed = foodWSpeed;
        // The caller's list itself is kept, not a copy.
        foodDenominators = foodD;
        // A zero timer makes the first food spawn on the next Update.
        foodRateTimer = 0f;
        isSpawning = true;
    }

    void SpawnFood()
    {
        if (Pitch() == 0)
        {
            return;
        }

        Vector3 foodSpawnPosition = new Vector3(foodSpawnPos.position.x, Random.Range(foodMinY, foodMaxY), foodSpawnPos.position.z);
        GameObject spawnedFood = Instantiate(food, foodSpawnPosition, Quaternion.identity);
        spawnedFood.transform.parent = null;
        spawnedFood.transform.rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0, 360f)));

        if (collision == false)
        {
            spawnedFood.GetComponent<CircleCollider2D>().enabled = collision;

        }


        FoodController foodController = spawnedFood.GetComponent<FoodController>();

        bool rightFood = false;
        float speed = foodWrongSpeed;
        // Example with rightFoodPitch 4: four wrong foods raise the counter to 4, so the fifth
        // spawn is forced right, sized to the pitch. This path skips the gray tint and the random
        // denominator.
        if (rightFoodPitchTimer >= rightFoodPitch)
        {
            rightFood = true;
            speed = foodRightSpeed;
            rightFoodPitchTimer = 0;

            foodController.Initiate(Pitch(), rightFood, speed);
            return;
        }


        // foodRightChance is a percentage, so 30 makes roughly 30% of rolls produce right food.
        if (Random.Range(0, 100f) <= foodRightChance && !firstOneWrong)
        {
            rightFood = true;
            speed = foodRightSpeed;
        }
        else
        {
            // Only wrong food counts toward the next forced right food.
            rightFoodPitchTimer++;
        }

        int denominator = foodDenominators[Random.Range(0, foodDenominators.Count)];

        foodController.Initiate(denominator, rightFood, speed);

        // A randomly right food resets the counter only when its slices match the current pitch;
        // otherwise the counter stays where it was.
        if (foodController.slices == Pitch() && rightFood)
        {
            rightFoodPitchTimer = 0;
        }

        LevelController levelController = FindAnyObjectByType<LevelController>();

        //muda cor da comida que nao é do pitch
        if (levelController.wrongFoodDiferentColor == true)
        {
            // When the level asks for it, wrong food is grayed so players can tell it apart from
            // right food.
            if (rightFood == false)
            {
                for (int i = 0; i < foodController.segments.Length; i++)
                {
                    foodController.segments[i].GetComponent<SpriteRenderer>().color = Color.gray;
                }
            }
        }



        print("Food Pitch = " + rightFoodPitchTimer);
        firstOneWrong = false;
    }

    /// <summary>
    /// Pausing stops the countdown but keeps the remaining time, so spawning resumes from that
    /// point.
    /// </summary>
    public void PauseSpawnning(bool pause)
    {
        isSpawning = !pause;
    }

    /// <summary>
    /// Searches the scene on every call and returns the denominator of the first bird not yet full,
    /// in the order FindObjectsOfType gives. Returns 0 when every bird is full or none exist.
    /// </summary>
    int Pitch()
    {

        BirdController[] birds = FindObjectsOfType<BirdController>();

        for (int i = 0; i < birds.Length; i++)
        {
            if (!birds[i].birdFull)
            {
                return birds[i].denominator;
            }
        }

        return 0;
    }

}
