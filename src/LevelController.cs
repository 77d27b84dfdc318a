/*
 * Turns the level number picked on the level-select screen into one set of gameplay tuning values.
 * Awake finds the persistent LevelSelectionControl and copies its level. SetLevel then calls
 * exactly one of eighteen preset methods, and that method overwrites the public fields below. The
 * fields therefore hold level values only after Awake has run. A level outside 1 to 18 matches no
 * case, so every field keeps its inspector value, and Update does nothing.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{
    /// <summary>
    /// Assigned at runtime in Awake, so any inspector value is replaced; the found object survives
    /// scene loads, which is how the chosen level reaches this scene.
    /// </summary>
    public LevelSelectionControl levelSelect;

    /// <summary>
    /// Copied once in Awake; later changes to LevelSelectionControl.level are not picked up by this
    /// instance.
    /// </summary>
    public int level;
    /// <summary>
    /// Zero in levels 1 to 6, 120 in levels 7 to 13 and 15, and 90 in levels 14 and 16 to 18.
    /// </summary>
    public float levelTimeLimit;

    /// <summary>
    /// Every preset writes all four fields of both bird groups; birdType1 is 1 in levels 1 to 10
    /// and 2 in levels 11 to 18.
    /// </summary>
    public int birdType1;
    public int birdDenominator1;
    public int birdNumerator11;
    public int birdNumerator12;

    /// <summary>
    /// birdType2 is 0 in levels 1 to 3, 1 in levels 4 to 15 and 2 in levels 16 to 18. Numerators
    /// can be 0, for example birdNumerator21 in level 4 and both first-group numerators in level
    /// 11.
    /// </summary>
    public int birdType2;
    public int birdDenominator2;
    public int birdNumerator21;
    public int birdNumerator22;

    /// <summary>
    /// Written as a whole number per level: 100 in level 1, 75 in level 2, 50 in levels 3 to 9, 25
    /// in level 10, 40 in levels 11 to 13, and 25 again in levels 14 to 18.
    /// </summary>
    public float rightFoodPorcentage;
    /// <summary>
    /// 0.2 in level 1, 0.3 in levels 2 to 6, and foodSpawnRateFixed (0.5) from level 7 on.
    /// </summary>
    public float foodSpawnRate;
    /// <summary>
    /// Every preset sets both speeds to 1 and wrongFoodDiferentColor to false, so these three
    /// differ from that only when no preset ran.
    /// </summary>
    public float rightFoodSpeed;
    public float wrongFoodSpeed;
    public bool wrongFoodDiferentColor;
    /// <summary>
    /// Only levels 5, 10, 14, 17 and 18 assign this pair: true, with wrongFoodDenominator 3, 3, 8,
    /// 6 and 5. Every other level leaves both fields at their serialized values.
    /// </summary>
    public bool ifWrongFoodDenominator;
    public int wrongFoodDenominator;


    /// <summary>
    /// Once a flag is switched on, it stays on in every later level: baiacu from level 3, tucano
    /// from level 8 and guara from level 13.
    /// </summary>
    public bool tucano;
    public bool baiacu;
    public bool guara;

    private void Awake()
    {
        // FindObjectOfType returns null when no LevelSelectionControl is loaded, and the next line
        // then throws. This scene therefore needs one created earlier and kept alive by
        // DontDestroyOnLoad.
        levelSelect = FindObjectOfType<LevelSelectionControl>();
        level = levelSelect.level;

        // Must come after level is read, because SetLevel switches only on the field and never
        // looks at levelSelect.
        SetLevel();
    }

    private void SetLevel()
    {
        // One-to-one dispatch: level 7 calls Fase7 and nothing else. Any number outside 1 to 18,
        // including 0, hits the default case and changes nothing.
        switch (level)
        {
            case 1:
                Fase1();
                break;

            case 2:
                Fase2();
                break;

            case 3:
                Fase3();
                break;

            case 4:
                Fase4();
                break;

            case 5:
                Fase5();
                break;

            case 6:
                Fase6();
                break;

            case 7:
                Fase7();
                break;

            case 8:
                Fase8();
                break;

            case 9:
                Fase9();
                break;

            case 10:
                Fase10();
                break;

            case 11:
                Fase11();
                break;

            case 12:
                Fase12();
                break;

            case 13:
                Fase13();
                break;

            case 14:
                Fase14();
                break;

            case 15:
                Fase15();
                break;

            case 16:
                Fase16();
                break;

            case 17:
                Fase17();
                break;

            case 18:
                Fase18();
                break;

            default:
                break;
        }
    }


    void Update()
    {

    }

    /// <summary>
    /// Shared spawn rate for levels 7 to 18; changing it retunes all twelve of those levels at
    /// once, while levels 1 to 6 keep their literal rates.
    /// </summary>
    float foodSpawnRateFixed = 0.5f;

    /// <summary>
    /// Level 1: no time limit, only the first bird group (birdType2 0), rightFoodPorcentage 100,
    /// the lowest spawn rate of 0.2, and all three animal flags off.
    /// </summary>
    private void Fase1()
    {
        levelTimeLimit = 0;
        birdType1 = 1;
        birdDenominator1 = 4;
        birdNumerator11 = 1;
        birdNumerator12 = 1;
        birdType2 = 0;
        birdDenominator2 = 1;
        birdNumerator21 = 1;
        birdNumerator22 = 1;
        rightFoodPorcentage = 100;
        foodSpawnRate = 0.2f;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        tucano = false;
        baiacu = false;
        guara = false;
    }

    /// <summary>
    /// Same shape as level 1, but with birdDenominator1 6, rightFoodPorcentage 75 and spawn rate
    /// 0.3.
    /// </summary>
    private void Fase2()
    {
        levelTimeLimit = 0;
        birdType1 = 1;
        birdDenominator1 = 6;
        birdNumerator11 = 1;
        birdNumerator12 = 1;
        birdType2 = 0;
        birdDenominator2 = 1;
        birdNumerator21 = 1;
        birdNumerator22 = 1;
        rightFoodPorcentage = 75;
        foodSpawnRate = 0.3f;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        tucano = false;
        baiacu = false;
        guara = false;
    }

    /// <summary>
    /// First level with baiacu on; rightFoodPorcentage drops to 50 and birdDenominator1 rises to 8.
    /// </summary>
    private void Fase3()
    {
        levelTimeLimit = 0;
        birdType1 = 1;
        birdDenominator1 = 8;
        birdNumerator11 = 1;
        birdNumerator12 = 1;
        birdType2 = 0;
        birdDenominator2 = 1;
        birdNumerator21 = 1;
        birdNumerator22 = 1;
        rightFoodPorcentage = 50;
        foodSpawnRate = 0.3f;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        tucano = false;
        baiacu = true;
        guara = false;
    }

    /// <summary>
    /// First level with the second bird group active (birdType2 1); both groups use denominator 3,
    /// and birdNumerator21 is 0 here.
    /// </summary>
    private void Fase4()
    {
        levelTimeLimit = 0;
        birdType1 = 1;
        birdDenominator1 = 3;
        birdNumerator11 = 1;
        birdNumerator12 = 1;
        birdType2 = 1;
        birdDenominator2 = 3;
        birdNumerator21 = 0;
        birdNumerator22 = 1;
        rightFoodPorcentage = 50;
        foodSpawnRate = 0.3f;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        tucano = false;
        baiacu = true;
        guara = false;
    }

    /// <summary>
    /// First level to turn on ifWrongFoodDenominator, with wrongFoodDenominator 3; both bird groups
    /// use denominator 4.
    /// </summary>
    private void Fase5()
    {
        levelTimeLimit = 0;
        birdType1 = 1;
        birdDenominator1 = 4;
        birdNumerator11 = 1;
        birdNumerator12 = 1;
        birdType2 = 1;
        birdDenominator2 = 4;
        birdNumerator21 = 2;
        birdNumerator22 = 1;
        rightFoodPorcentage = 50;
        foodSpawnRate = 0.3f;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        ifWrongFoodDenominator = true;
        wrongFoodDenominator = 3;
        tucano = false;
        baiacu = true;
        guara = false;
    }

    private void Fase6()
    {
        levelTimeLimit = 0;
        birdType1 = 1;
        birdDenominator1 = 2;
        birdNumerator11 = 1;
        birdNumerator12 = 1;
        birdType2 = 1;
        birdDenominator2 = 5;
        birdNumerator21 = 2;
        birdNumerator22 = 1;
        rightFoodPorcentage = 50;
        foodSpawnRate = 0.3f;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        tucano = false;
        baiacu = true;
        guara = false;
    }

    /// <summary>
    /// First timed level (120) and the first to use foodSpawnRateFixed.
    /// </summary>
    private void Fase7()
    {
        levelTimeLimit = 120;
        birdType1 = 1;
        birdDenominator1 = 7;
        birdNumerator11 = 3;
        birdNumerator12 = 1;
        birdType2 = 1;
        birdDenominator2 = 3;
        birdNumerator21 = 1;
        birdNumerator22 = 1;
        rightFoodPorcentage = 50;
        foodSpawnRate = foodSpawnRateFixed;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        tucano = false;
        baiacu = true;
        guara = false;
    }

    /// <summary>
    /// tucano switches on from here; the second group's denominator rises to 8.
    /// </summary>
    private void Fase8()
    {
        levelTimeLimit = 120;
        birdType1 = 1;
        birdDenominator1 = 6;
        birdNumerator11 = 2;
        birdNumerator12 = 1;
        birdType2 = 1;
        birdDenominator2 = 8;
        birdNumerator21 = 3;
        birdNumerator22 = 1;
        rightFoodPorcentage = 50;
        foodSpawnRate = foodSpawnRateFixed;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        tucano = true;
        baiacu = true;
        guara = false;
    }

    private void Fase9()
    {
        levelTimeLimit = 120;
        birdType1 = 1;
        birdDenominator1 = 9;
        birdNumerator11 = 3;
        birdNumerator12 = 1;
        birdType2 = 1;
        birdDenominator2 = 6;
        birdNumerator21 = 2;
        birdNumerator22 = 1;
        rightFoodPorcentage = 50;
        foodSpawnRate = foodSpawnRateFixed;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        tucano = true;
        baiacu = true;
        guara = false;
    }

    /// <summary>
    /// rightFoodPorcentage falls to 25 and birdNumerator11 is 0; wrongFoodDenominator 3 is used
    /// again.
    /// </summary>
    private void Fase10()
    {
        levelTimeLimit = 120;
        birdType1 = 1;
        birdDenominator1 = 4;
        birdNumerator11 = 0;
        birdNumerator12 = 1;
        birdType2 = 1;
        birdDenominator2 = 5;
        birdNumerator21 = 1;
        birdNumerator22 = 1;
        rightFoodPorcentage = 25;
        foodSpawnRate = foodSpawnRateFixed;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        ifWrongFoodDenominator = true;
        wrongFoodDenominator = 3;
        tucano = true;
        baiacu = true;
        guara = false;
    }

    /// <summary>
    /// birdType1 changes to 2 from here on. birdNumerator11, birdNumerator12 and birdNumerator21
    /// are all 0, and rightFoodPorcentage is 40.
    /// </summary>
    private void Fase11()
    {
        levelTimeLimit = 120;
        birdType1 = 2;
        birdDenominator1 = 4;
        birdNumerator11 = 0;
        birdNumerator12 = 0;
        birdType2 = 1;
        birdDenominator2 = 4;
        birdNumerator21 = 0;
        birdNumerator22 = 1;
        rightFoodPorcentage = 40;
        foodSpawnRate = foodSpawnRateFixed;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        tucano = true;
        baiacu = true;
        guara = false;
    }

    private void Fase12()
    {
        levelTimeLimit = 120;
        birdType1 = 2;
        birdDenominator1 = 3;
        birdNumerator11 = 2;
        birdNumerator12 = 1;
        birdType2 = 1;
        birdDenominator2 = 3;
        birdNumerator21 = 0;
        birdNumerator22 = 1;
        rightFoodPorcentage = 40;
        foodSpawnRate = foodSpawnRateFixed;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        tucano = true;
        baiacu = true;
        guara = false;
    }

    /// <summary>
    /// guara switches on, so all three animal flags are true from here through level 18.
    /// </summary>
    private void Fase13()
    {
        levelTimeLimit = 120;
        birdType1 = 2;
        birdDenominator1 = 5;
        birdNumerator11 = 1;
        birdNumerator12 = 2;
        birdType2 = 1;
        birdDenominator2 = 3;
        birdNumerator21 = 0;
        birdNumerator22 = 1;
        rightFoodPorcentage = 40;
        foodSpawnRate = foodSpawnRateFixed;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        tucano = true;
        baiacu = true;
        guara = true;
    }

    /// <summary>
    /// First level with the 90 limit; wrongFoodDenominator rises to 8.
    /// </summary>
    private void Fase14()
    {
        levelTimeLimit = 90;
        birdType1 = 2;
        birdDenominator1 = 4;
        birdNumerator11 = 1;
        birdNumerator12 = 2;
        birdType2 = 1;
        birdDenominator2 = 6;
        birdNumerator21 = 2;
        birdNumerator22 = 1;
        rightFoodPorcentage = 25;
        foodSpawnRate = foodSpawnRateFixed;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        ifWrongFoodDenominator = true;
        wrongFoodDenominator = 8;
        tucano = true;
        baiacu = true;
        guara = true;
    }

    private void Fase15()
    {
        levelTimeLimit = 120;
        birdType1 = 2;
        birdDenominator1 = 8;
        birdNumerator11 = 3;
        birdNumerator12 = 2;
        birdType2 = 1;
        birdDenominator2 = 7;
        birdNumerator21 = 4;
        birdNumerator22 = 1;
        rightFoodPorcentage = 25;
        foodSpawnRate = foodSpawnRateFixed;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        tucano = true;
        baiacu = true;
        guara = true;
    }

    /// <summary>
    /// Both groups use type 2 from here on, and from here every numerator is nonzero.
    /// </summary>
    private void Fase16()
    {
        levelTimeLimit = 90;
        birdType1 = 2;
        birdDenominator1 = 6;
        birdNumerator11 = 2;
        birdNumerator12 = 4;
        birdType2 = 2;
        birdDenominator2 = 4;
        birdNumerator21 = 2;
        birdNumerator22 = 3;
        rightFoodPorcentage = 25;
        foodSpawnRate = foodSpawnRateFixed;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        tucano = true;
        baiacu = true;
        guara = true;
    }

    private void Fase17()
    {
        levelTimeLimit = 90;
        birdType1 = 2;
        birdDenominator1 = 7;
        birdNumerator11 = 5;
        birdNumerator12 = 4;
        birdType2 = 2;
        birdDenominator2 = 8;
        birdNumerator21 = 2;
        birdNumerator22 = 7;
        rightFoodPorcentage = 25;
        foodSpawnRate = foodSpawnRateFixed;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        ifWrongFoodDenominator = true;
        wrongFoodDenominator = 6;
        tucano = true;
        baiacu = true;
        guara = true;
    }

    /// <summary>
    /// Last preset; its birdDenominator1 of 9 matches level 9 as the largest first-group
    /// denominator.
    /// </summary>
    private void Fase18()
    {
        levelTimeLimit = 90;
        birdType1 = 2;
        birdDenominator1 = 9;
        birdNumerator11 = 5;
        birdNumerator12 = 5;
        birdType2 = 2;
        birdDenominator2 = 7;
        birdNumerator21 = 3;
        birdNumerator22 = 5;
        rightFoodPorcentage = 25;
        foodSpawnRate = foodSpawnRateFixed;
        rightFoodSpeed = 1;
        wrongFoodSpeed = 1;
        wrongFoodDiferentColor = false;
        ifWrongFoodDenominator = true;
        wrongFoodDenominator = 5;
        tucano = true;
        baiacu = true;
        guara = true;
    }
}
