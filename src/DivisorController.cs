/*
 * Shows a fraction as two TextMeshPro labels, a denominator and a numerator. FoodController fills
 * them while a food is selected and clears both with -1 after a launch. Both labels are tinted
 * from the denominator's starting color, at full or half alpha.
 */
using TMPro;
using UnityEngine;

public class DivisorController : MonoBehaviour
{
    public TextMeshPro denominatorT,
                       numeratorT;
    private Color oriColor;

    private void Awake()
    {
        denominatorT.text = "";
        numeratorT.text = "";

        // Captured once, so every later alpha change starts from the denominator's authored RGB,
        // which the numerator also receives.
        oriColor = denominatorT.color;
    }

    public void ChangeDivisorD(int denominator, bool fullAlpha)
    {
        // -1 is the clear signal: the text empties and the color keeps whatever alpha it last had.
        if(denominator == -1)
        {
            denominatorT.text = "";
            return;
        }
        denominatorT.text = denominator.ToString();

        if (fullAlpha)
            denominatorT.color = new Color(oriColor.r, oriColor.g, oriColor.b, 1);
        else
            denominatorT.color = new Color(oriColor.r, oriColor.g, oriColor.b, .5f);
    }

    public void ChangeDivisorN(int numerator, bool fullAlpha)
    {
        if (numerator == -1)
        {
            numeratorT.text = "";
            return;
        }
        numeratorT.text = numerator.ToString();

        if (fullAlpha)
            numeratorT.color = new Color(oriColor.r, oriColor.g, oriColor.b, 1);
        else
            numeratorT.color = new Color(oriColor.r, oriColor.g, oriColor.b, .5f);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
