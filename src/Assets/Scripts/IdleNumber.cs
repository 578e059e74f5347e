using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class IdleNumber
{
    /// <summary>
    /// Public serialized list where index i weighs 1000^i. Arithmetic replaces it with a new list
    /// rather than editing it in place.
    /// </summary>
    public List<int> threeDigitValues = new List<int>();

    public IdleNumber()
    {
        threeDigitValues.Add(0);
    }

    public IdleNumber(int n)
    {
        // Values up to 999 are stored as one group as given; larger ones are split by
        // setFromDouble.
        if (n <= 999)
        {
            threeDigitValues.Add(n);
        }
        else
        {
            setFromDouble(n);
        }
    }

    public IdleNumber(double d)
    {
        // Negative input becomes double.MaxValue before conversion, so it yields the largest
        // storable value rather than zero.
        if(d < 0)
        {
            Debug.Log("TES");
            d = double.MaxValue;
        }
        setFromDouble(d);
    }

    /// <summary>
    /// Copies by adding n's value to zero, so the new instance gets its own list built by
    /// setFromDouble.
    /// </summary>
    public IdleNumber(IdleNumber n)
    {
        threeDigitValues.Add(0);
        AddNumber(n);
    }

    public IdleNumber(List<int> threeDigts)
    {
        // Keeps the caller's list object itself, so outside edits and SetToZero's in-place Clear
        // affect both holders until arithmetic swaps in a new list.
        threeDigitValues = threeDigts;
    }

    public bool isValid()
    {
        // True only when every group lies in 0..999; the list constructor and the public field
        // accept any values.
        foreach(int i in threeDigitValues)
        {
            if(i < 0 || i > 999)
            {
                return false;
            }
        }
        return true;
    }

    public int GetThreeDigitInt()
    {
        // Lowest group only, i.e. the value modulo 1000.
        return threeDigitValues[0];
    }

    public void SetToZero()
    {
        threeDigitValues.Clear();
        threeDigitValues.Add(0);
    }

    public string StringVersionA()
    {
        string returnString;
        if(threeDigitValues.Count == 1)
        {
            returnString = threeDigitValues[0] + "";
        }
        else
        {
            // Top group, then the next group as exactly three digits. Example: [567,234,1] gives
            // 0.234 formatted as "0.234", Substring(2) drops the leading "0." and the result is
            // "1.234m".
            returnString = threeDigitValues[threeDigitValues.Count - 1] + "." + string.Format("{0:#,0.000}", threeDigitValues[threeDigitValues.Count - 2] / 1000.0f).Substring(2) + threeDigitDesignator(threeDigitValues.Count - 1);
        }
        return returnString;
    }

    public string StringVersionC()
    {
        string returnString;
        if (threeDigitValues.Count == 1)
        {
            returnString = threeDigitValues[0] + "";
        }
        else
        {
            // At one decimal, a next group of 950 or more would round to "1.0", and Substring(2)
            // would keep only the "0". Such cases bump the top group instead: [x,960,5] gives
            // "6.0m", and [x,960,999] moves up one suffix to "1.0b".
            if(threeDigitValues[threeDigitValues.Count-2] >= 950 && threeDigitValues[threeDigitValues.Count-1] == 999)
            {
                returnString = "1.0" + threeDigitDesignator(threeDigitValues.Count);
            }
            else if(threeDigitValues[threeDigitValues.Count-2] >= 950)
            {
                returnString = (threeDigitValues[threeDigitValues.Count - 1] + 1) + ".0" + threeDigitDesignator(threeDigitValues.Count - 1);
            }
            else
            {
                // Example: next group 234 gives 0.234, formatted "0.2", so [567,234,1] prints
                // "1.2m".
                returnString = threeDigitValues[threeDigitValues.Count - 1] + "." + string.Format("{0:#,0.0}", threeDigitValues[threeDigitValues.Count - 2] / 1000.0f).Substring(2) + threeDigitDesignator(threeDigitValues.Count - 1);
            }   
        }
        return returnString;
    }

    public string StringVersionB()
    {
        // Whole top group with its suffix and no decimals, e.g. [567,234,1] gives "1m".
        return threeDigitValues[threeDigitValues.Count - 1] + threeDigitDesignator(threeDigitValues.Count - 1);
    }

    /// <summary>
    /// Maps a group position to its suffix. Position 0 has none, and any position not listed,
    /// including anything above 40, also returns empty.
    /// </summary>
    string threeDigitDesignator(int threeDigitCount)
    {
        switch (threeDigitCount)
        {
            case 0:
                return string.Empty;
            case 1:
                return "k";
            case 2:
                return "m";
            case 3:
                return "b";
            case 4:
                return "t";
            case 5:
                return "q";
            case 6:
                return "Q";
            case 7:
                return "s";
            case 8:
                return "S";
            case 9:
                return "o";
            case 10:
                return "n";
            case 11:
                return "D";
            case 12:
                return "uD";
            case 13:
                return "dD";
            case 14:
                return "tD";
            case 15:
                return "qD";
            case 16:
                return "QD";
            case 17:
                return "sD";
            case 18:
                return "SD";
            case 19:
                return "oD";
            case 20:
                return "nD";
            case 21:
                return "V";
            case 22:
                return "uV";
            case 23:
                return "dV";
            case 24:
                return "tV";
            case 25:
                return "qV";
            case 26:
                return "QV";
            case 27:
                return "sV";
            case 28:
                return "SV";
            case 29:
                return "oV";
            case 30:
                return "nV";
            case 31:
                return "T";
            case 32:
                return "uT";
            case 33:
                return "dT";
            case 34:
                return "tT";
            case 35:
                return "qT";
            case 36:
                return "QT";
            case 37:
                return "sT";
            case 38:
                return "ST";
            case 39:
                return "oT";
            case 40:
                return "nT";
        }
        return string.Empty;
    }

    public void AddNumber(int n)
    {
        AddNumber(new IdleNumber(n));
    }

    public void AddNumber(double d)
    {
        setFromDouble(toDouble() + d);
    }

    public void AddNumber(IdleNumber num)
    {
        // The sum goes through double, so the lower groups of very large values keep only double
        // precision.
        setFromDouble(this.toDouble() + num.toDouble());
    }

    public bool IsGreaterThanOrEqualTo(double number)
    {
        if(toDouble() >= number)
        {
            return true;
        }
        return false;
    }

    public bool IsGreaterThanOrEqualTo(IdleNumber num)
    {
        IdleNumber n = new IdleNumber();
        // Works on a copy because SubtractNumber overwrites its target. It succeeds exactly when
        // num <= this, and this stays unchanged.
        n.AddNumber(this);

        if (n.SubtractNumber(num) == true)
        {
            return true;
        }
        return false;
    }

    public IdleNumber GetMultipliedBy(int num)
    {
        // Copy first, then multiply, so this keeps its value.
        IdleNumber n = new IdleNumber(this);
        n.MultiplyBy(num);
        return n;
    }

    public IdleNumber GetMultipliedBy(float num)
    {
        IdleNumber n = new IdleNumber(this);
        n.MultiplyBy(num);
        return n;
    }

    public IdleNumber GetMultipliedBy(IdleNumber num)
    {
        IdleNumber n = new IdleNumber(this);
        n.MultiplyBy(num);
        return n;
    }

    public void MultiplyBy(double d)
    {
        setFromDouble(toDouble() * d);
    }

    public void MultiplyBy(float f)
    {
        setFromDouble(toDouble() * f);
    }

    public void MultiplyBy(IdleNumber num)
    {
        setFromDouble(toDouble() * num.toDouble());
    }

    public void setFromDouble(double d)
    {
        if(d <= 0)
        {
            // Zero and negative results collapse to a single 0 group, which makes subtraction
            // clamp at zero.
            threeDigitValues = new List<int> { 0 };
        }
        else
        {
            threeDigitValues = new List<int>();
            int threeDigts = 1;
            // Each pass peels off the next group. Example 1,234,567: remainder 567 gives group
            // 567; remainder 234,000 / 1000 gives 234; remainder 1,000,000 / 10^6 gives 1; d
            // reaches 0, leaving [567,234,1].
            while (d > 0)
            {
                double remainder = d % (Math.Pow(1000, threeDigts));
                // The cast drops fractions: 2.5 gives [2] and 0.5 gives [0].
                threeDigitValues.Add((int)(remainder / Math.Pow(1000, threeDigts - 1)));
                d -= remainder;
                threeDigts++;
            }
        }
    }

    public double toDouble()   
    {
        double returnDouble = 0.0;
        for (int i = 0; i < threeDigitValues.Count; i++)
        {
            // Example: [567,234,1] gives 567 + 234*1000 + 1*1000000.
            returnDouble += threeDigitValues[i] * Math.Pow(1000, i);
        }
        if(returnDouble < 0)
        {
            returnDouble = double.MaxValue;
        }
        return returnDouble;
    }

    public void SubtractNumber(double d)
    {
        setFromDouble(toDouble() - d);
    }

    public bool SubtractNumber(IdleNumber num)
    {
        double selfDouble = toDouble();
        double subtractDouble = num.toDouble();

        // Subtracts only when the result stays non-negative. Otherwise it leaves this unchanged
        // and returns false.
        if (subtractDouble <= selfDouble)
        {
            setFromDouble(selfDouble - subtractDouble);
            return true;
        }
        return false;
    }

    public float PercentageOf(IdleNumber biggerNum)
    {
        // Returns a fraction rather than a percentage, e.g. 250 of 1000 gives 0.25.
        return (float)(toDouble() / biggerNum.toDouble());
    }

    public IdleNumber GetDividedBy(double d)
    {
        // setFromDouble drops the quotient's fractional part, so 7 / 2 gives [3].
        return new IdleNumber(toDouble() / d);
    }

    public IdleNumber GetDividedBy(IdleNumber smallerNum)
    {
        return new IdleNumber(toDouble() / smallerNum.toDouble());
    }

    /// <summary>
    /// Reads only the two lowest groups of each operand, i.e. each value modulo 1,000,000. Higher
    /// groups are ignored, and the math is done in float.
    /// </summary>
    public IdleNumber DivideBySixDigits(IdleNumber smallerNum)
    {
        float dividend = this.threeDigitValues[0];
        if(this.threeDigitValues.Count > 1)
        {
            dividend += this.threeDigitValues[1] * 1000;
        }

        float divisor = smallerNum.threeDigitValues[0];
        if (smallerNum.threeDigitValues.Count > 1)
        {
            divisor += smallerNum.threeDigitValues[1] * 1000;
        }

        // Integer quotient, raised to at least 1 when the dividend is smaller than the divisor.
        int divideValue = Mathf.Max(1, (int)(dividend / divisor));
        IdleNumber returnIdleNumber = new IdleNumber();
        // With valid groups and a whole nonzero divisor, the quotient is at most 999,999, so two
        // groups cover it. Example: 500000 / 2 = 250000 gives [0,250].
        if(divideValue > 999)
        {
            returnIdleNumber.threeDigitValues = new List<int> { divideValue % 1000, divideValue / 1000 };
        }
        else
        {
            returnIdleNumber = new IdleNumber(divideValue);
        }
        return returnIdleNumber;
    }

    /// <summary>
    /// Sums i + (i-1) + ... + 1, e.g. TriNum(4) = 10. It expects i &gt;= 0 because the recursion
    /// stops only at 0 or 1.
    /// </summary>
    public static int TriNum(int i) //Triangular Number
    {
        if(i == 0)
        {
            return 0;
        }
        if(i == 1)
        {
            return 1;
        }

        return i + TriNum(i-1);
    }

    /// <summary>
    /// Shows each unit that is at least 1 and always shows seconds with one decimal. Example:
    /// 90061.5 gives "1d 1h 1m 1.5s", and 86430 gives "1d 30.0s" because zero hours and minutes are
    /// skipped.
    /// </summary>
    public static string FormatTime(double seconds)
    {
        string returnString = string.Empty;

        double remainingSeconds = seconds;
        double intervalCheck = (seconds / 60.0 / 60.0 / 24.0);
        if(intervalCheck >= 1.0)
        {
            returnString += (int)intervalCheck + "d ";
            remainingSeconds %= 60.0 * 60.0 * 24.0;
        }
        intervalCheck = remainingSeconds / 60.0 / 60.0;
        if (intervalCheck >= 1.0)
        {
            returnString += (int)intervalCheck + "h ";
            remainingSeconds %= 60.0 * 60.0;
        }
        intervalCheck = remainingSeconds / 60.0;
        if (intervalCheck >= 1.0)
        {
            returnString += (int)intervalCheck + "m ";
            remainingSeconds %= 60.0;
        }
        returnString += (string.Format("{0:#,0.0}", remainingSeconds)) + "s";

        return returnString;
    }

    /// <summary>
    /// Shows only the largest unit that is at least 1, as a whole number with a trailing space,
    /// e.g. 7300 gives "2h ". Values under a minute give seconds with one decimal, e.g. "45.0s".
    /// </summary>
    public static string FormatTimeB(double seconds)
    {
        string returnString = string.Empty;

        double remainingSeconds = seconds;
        double intervalCheck = (seconds / 60.0 / 60.0 / 24.0);
        if (intervalCheck >= 1.0)
        {
            returnString += (int)intervalCheck + "d ";
            remainingSeconds %= 60.0 * 60.0 * 24.0;

            return returnString;
        }
        intervalCheck = remainingSeconds / 60.0 / 60.0;
        if (intervalCheck >= 1.0)
        {
            returnString += (int)intervalCheck + "h ";
            remainingSeconds %= 60.0 * 60.0;
            
            return returnString;
        }
        intervalCheck = remainingSeconds / 60.0;
        if (intervalCheck >= 1.0)
        {
            returnString += (int)intervalCheck + "m ";
            remainingSeconds %= 60.0;

            return returnString;
        }
        returnString += (string.Format("{0:#,0.0}", remainingSeconds)) + "s";

        return returnString;
    }
}
