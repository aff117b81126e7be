/*
 * Start logs sample SInt values through debug.Log. It covers parsing of suffixed strings such as
 * "412.6801234K" and "24.68bb", and formatting of integers from 1 to 1234567890. It also logs the
 * results of +, * and ^. No results are checked in code.
 */
using UnityEngine;

public class SIntTest : EMonoBehaviour
{
    // Use this for initialization
    void Start()
    {

        SInt a = new SInt("412.6801234K");
        SInt b = new SInt("1.4567890M");

        debug.Log(a);
        debug.Log(b);

        SInt c = a + b;
        debug.Log(c);

        int[] arr = new int[]{1, 12, 123, 1234, 12345, 123456, 1234567, 12345678, 123456789, 1234567890};

        for (int i = 0; i < arr.Length; i++)
        {
            SInt z = new SInt(arr[i]);

            debug.Log(z);
        }   

        a = new SInt("24.68bb");

        debug.Log(a.numValue + ", " + a.rank);
        b = new SInt("2bb");

        debug.Log(a);
        debug.Log(b);

        c = a * b;

        debug.Log(c);

        a = new SInt(10);
        b = new SInt(998877665544332211);
        int pow = 20;

        debug.Log(a);
        debug.Log(b);
        debug.Log(pow);

        // On SInt, ^ is the overloaded power operator, not XOR. Here 20 factors of 10 are
        // multiplied together.
        c = a^pow;

        debug.Log(c);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
