/*
 * Represents large amounts as a ulong mantissa numValue times 1000^rank. Constructors parse
 * strings such as "24.68bb" or take plain numbers, and Init normalizes the pair. Small mantissas
 * with spare rank are scaled up by powers of 1000, and mantissas above 4294967295 are scaled down,
 * trading low digits for range. + and - align ranks through Rescale, * adds ranks, and / subtracts
 * them. ToString prints two decimals and a unit: K, M, B, T, then doubled lower-case letters.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Globalization;

/// <summary>
/// Struct int.
/// </summary>
public struct SInt
{
    public ulong numValue;
    public int rank;

    public SInt(string value)
    {
        int r = 0;
        ulong val = 0;

        // The pattern captures digits, an optional fraction, and an optional letter that may
        // repeat, as in "bb".
        string pattern = @"(\d+)(\.\d+)?([A-Za-z]?)\3*";
        Match match = Regex.Match(value, pattern);

        if (match.Success)
        {
            double real = Convert.ToDouble(match.Groups[1].Value + match.Groups[2].Value, CultureInfo.InvariantCulture);
            int decDigits = match.Groups[2].Value.Length - 1;
            // Worked example for "24.68bb": the 2 fraction digits round up to 3, so val = 24680. r
            // = GetRank("b") - 1 = 5, and Init turns this into 24680000 at rank 4.
            int decRound = decDigits > 0 ? RoundUp(decDigits, 3) : 0;

            val = (ulong)(real * Pow10(decRound));

            r = GetRank(match.Groups[3].Value) - (decRound / 3);
        }

        Init(r, val, out this.rank, out this.numValue);
    }

    private static string[] basicUnits = new string[] { "K", "M", "B", "T" };

    public SInt(float value) : this(value, string.Empty)
    {
    }

    public SInt(float value, string rank) : this(value.ToString("0.######", CultureInfo.InvariantCulture) + rank)
    { 
    }

    public SInt(ulong value) : this(0, value)
    {
    }

    public SInt(int value) : this(0, (ulong)value)
    {
    }

    private SInt(int rank, int value) : this(rank, (ulong)value)
    {
    }

    private SInt(int rank, ulong numValue)
    {
        Init(rank, numValue, out this.rank, out this.numValue);
    }

    // Normalizes the internal representation
    private static void Init(int rank, ulong numValue, out int newRank, out ulong newNumValue)
    {

        newRank = rank;
        int digits = GetDigits(numValue);

        // Scale-up example: mantissa 1 at rank 3 has 1 digit, so shifts = min(6/3+1, 3) = 3. The
        // result is 1000000000 at rank 0. The shift is capped by rank, so rank never goes below
        // zero here.
        if (newRank > 0 && numValue < 4294967UL)
        {
            int digitDiff = 7 - digits;
            int shifts = Mathf.Min(digitDiff / 3 + 1, newRank);

            newRank -= shifts;
            numValue *= Pow10(shifts * 3);
        }
        else if (numValue > 4294967295UL)
        {
            // Scale-down example: a mantissa of 11 digits gives shifts 1, so it is divided by 1000
            // and rank rises by one.
            int digitDiff = digits - 10;
            int shifts = digitDiff / 3 + 1;

            newRank += shifts;
            numValue /= Pow10(shifts * 3);
        }

        newNumValue = numValue;
    }

    private static void Rescale(SInt a, SInt b, out SInt x, out SInt y)
    {
        // The operand of higher rank keeps its value. The other's mantissa loses 3 digits per rank
        // of difference. Example: rank 0 with 3456789 aligned to rank 1 becomes 3456.
        x = a.rank >= b.rank ? a : b;
        y = x == a ? b : a;
        int exprank = x.rank - y.rank;

        if (exprank > 0)
        {
            y.numValue /= Pow10(exprank * 3);
        }

        y.rank = x.rank;
    }

    // Rounds number up to factor's next multiple
    private static int RoundUp(int number, int factor)
    {
        // Examples: RoundUp(2, 3) = 3 and RoundUp(4, 3) = 6.
        return number + factor - 1 - (number - 1) % factor;
    }

    // Returns the number of digits in an integer
    private static int GetDigits(ulong x)
    {
        // Zero counts as one digit. Other values use floor(log10) + 1 on a float.
        return Mathf.Abs((float)x) > 0f ? Mathf.FloorToInt(Mathf.Log10(Mathf.Abs((float)x)) + 1f) : 1;
    }

    // Outputs the unit given the rank
    private string GetUnit(int index)
    {
        if (index < 4)
        {
            return basicUnits[index];
        }

        // Ascending character codes
        int start = 97 + (index - 4) % 26;

        // Number of letters in the unit
        int length = (index - 4) / 26 + 2;

        char[] letters = new char[length];

        for (int j = 0; j < length; j++)
        {
            letters[j] = (char)start;
        }

        return new string(letters);
    }

    // Determines the rank from the unit
    private static int GetRank(string unit)
    {
        if (unit.Length == 0)
        {
            return 0;
        }

        switch (unit[0])
        {
            case 'K':
                return 1;
            case 'M':
                return 2;
            case 'B':
                return 3;
            case 'T':
                return 4;
            default:
                // Lower-case letters map to char code minus 92, so 'a' is rank 5 and 'b' is rank
                // 6. This mirrors GetUnit, which is called with the rank minus one.
                return unit[0] - 92;
        }
    }

    // Computes 10 raised to the power of some positive integer
    // Based on integer exponentiation by squaring
    private static ulong Pow10(int b)
    {
        // Example b = 6 (binary 110): the 2 bit multiplies r by 100 and the 4 bit multiplies it by
        // 10000, giving 1000000. b = 0 returns 1.
        ulong r = 1;
        ulong n = 10;

        while (true)
        {
            if ((b & 1) != 0) r *= n;
            b >>= 1;
            if (b == 0) return r;
            n *= n;
        }
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        return obj is SInt ? this == (SInt)obj : false;
    }

    public override string ToString()
    {
        
        int digits = GetDigits(numValue);

        // Example: mantissa 24680000 at rank 4 has 8 digits, so r = 2 and index = 6. "24.680000"
        // is cut to "24.68" and GetUnit(5) adds "bb". A mantissa of 1234 at rank 0 prints as
        // "1.23K".
        int r = (digits - 1) / 3;
        int index = digits >= 3 ? r + rank : 0;

        if (index > 0)
        {
            string scaledDownStr = numValue.ToString();

            int decimalPos = scaledDownStr.Length - r * 3;
            string scaledStr = scaledDownStr.Insert(decimalPos, ".").Substring(0, decimalPos + 3);

            return scaledStr + GetUnit(index - 1);
        }

        return numValue.ToString();
    }

    public static bool operator ==(SInt a, SInt b)
    {
        return a.rank == b.rank && a.numValue == b.numValue;
    }
    public static bool operator !=(SInt a, SInt b)
    {
        return !(a.rank == b.rank && a.numValue == b.numValue);
    }
    /// <summary>
    /// Comparisons check rank first and look at the mantissa only when ranks are equal.
    /// </summary>
    public static bool operator >(SInt a, SInt b)
    {
        return a.rank > b.rank || (a.rank == b.rank && a.numValue > b.numValue);
    }
    public static bool operator <(SInt a, SInt b)
    {
        return a.rank < b.rank || (a.rank == b.rank && a.numValue < b.numValue);
    }
    public static bool operator <=(SInt a, SInt b)
    {
        return a < b || a == b;
    }
    public static bool operator >=(SInt a, SInt b)
    {
        return a > b || a == b;
    }

    // Arithmetic operator overloads
    public static SInt operator +(SInt a, SInt b)
    {
        SInt x, y;
        Rescale(a, b, out x, out y);

        return new SInt(x.rank, x.numValue + y.numValue);
    }

    public static SInt operator -(SInt a, SInt b)
    {
        SInt x, y;
        Rescale(a, b, out x, out y);

        return new SInt(x.rank, x.numValue - y.numValue);
    }

    public static SInt operator *(SInt a, SInt b)
    {
        SInt x = a.rank >= b.rank ? a : b;
        SInt y = x == a ? b : a;
        int rank = x.rank + y.rank;

        // The ranks add and the mantissas multiply, and the constructor normalizes the product.
        return new SInt(rank, x.numValue * y.numValue);

    }

    public static SInt operator ^(SInt a, int b)
    {
        if (b == 0)
        {
            return new SInt(1);
        }

        // b = 3 gives a·a·a through two multiplications.
        SInt r = new SInt(a.rank, a.numValue);

        while (b-- > 1)
        {
            r *= a;
        }

        return r;
    }

    public static SInt operator /(SInt a, SInt b)
    {
        SInt x = a;
        SInt y = b;
        int rank = x.rank - y.rank;

        // A dividend of lower rank is scaled down to the divisor's rank
        if (rank < 0)
        {
            x.numValue /= Pow10(-rank * 3);
            rank = 0;
        }

        // The mantissas divide as integers, so any fractional part of the quotient is dropped.
        return new SInt(rank, x.numValue / y.numValue);
    }
}
