/*
 * Writes the numbers of one or two fractions into TextMeshPro labels. SetSingle fills the first
 * denominator and numerator. SetDouble gives both fractions the same denominator, puts the sum of
 * the numerators on the first one, and puts num2, or num1 when invert is set, on the second.
 * RotateDouble mirrors all four labels.
 */
using TMPro;
using UnityEngine;

public class NestDivisorController : MonoBehaviour
{

    public bool isSingle;
    public TextMeshPro denominator1T;
    public TextMeshPro denominator2T;
    public TextMeshPro numerator1T;
    public TextMeshPro numerator2T;
    public bool invert;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetSingle(int den,int num1)
    {
        denominator1T.text = den.ToString();
        numerator1T.text = num1.ToString();
    }

    /// <summary>
    /// Each call turns the labels 180 degrees about Y, so two calls bring them back to where they
    /// started.
    /// </summary>
    public void RotateDouble()
    {
        denominator1T.transform.Rotate(Vector3.up*180);
        denominator2T.transform.Rotate(Vector3.up*180);
        numerator1T.transform.Rotate(Vector3.up*180);
        numerator2T.transform.Rotate(Vector3.up*180);
    }
    
    /// <summary>
    /// Example: den 8, num1 3, num2 2 shows 5/8 and 2/8, or 5/8 and 3/8 with invert.
    /// </summary>
    public void SetDouble(int den,int num1,int num2)
    {
        if (invert)
        {
            denominator1T.text = den.ToString();
            denominator2T.text = den.ToString();
            numerator1T.text = (num1 + num2).ToString();
            numerator2T.text = num1.ToString();
        }
        else
        {
            denominator1T.text = den.ToString();
            denominator2T.text = den.ToString();
            numerator1T.text = (num1+num2).ToString();
            numerator2T.text = num2.ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
