using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class MathE {

    /// <summary>
    /// When min is greater than max, the result is always max, because the upper bound is applied
    /// last.
    /// </summary>
    public static int Clamp(this int value, int min, int max) {
        value = Mathf.Max (value, min);
        value = Mathf.Min (value, max);
        return value;
    }

    // output between (0, 1)
    public static float Logistic (float x, float rate, float xOffset) {
      return 1f / (1 + Mathf.Exp ( -rate * (x - xOffset) ) );
    }

    // output between 0 and 1
    public static float LogisticIncreaseTo1 (float t, float rate) {
        // Gives 0 at t = 0 and approaches 1 as rate * t grows. Negative rate * t gives values down
        // towards -1.
        return 2 / ( 1 + Mathf.Exp (- rate * t) ) - 1;
    }

    public static float Acosh (float x) {
        // x must be at least 1, since below that the square root is NaN. For example, Acosh(1) =
        // log(1) = 0.
        return Mathf.Log( x + Mathf.Sqrt( Mathf.Pow(x, 2f) - 1 ) );
    }

    public static bool InRange (this float value, double start, double end) {
        return InRange ((double) value, start, end);
    }

    public static bool InRange (this int value, double start, double end) {
        return InRange ((double) value, start, end);
    }

    /// Returns true if value is non-Zeroly inside range between |start| and |end|, non-Zeroly strict
    /// The interval is [start, end) if start < end, or (end, start] if end < start
    public static bool InRange (this double value, double start, double end) {
        if (end > start) {
            return value >= start && value < end;
        }
        return value <= start && value > end; // start and end are switched
    }

    public static IEnumerable<double> Range (double start, double end, double step = 1d) {
        // A start equal to end, or a zero step with distinct bounds, also yields nothing.
        if (Math.Sign (end - start) != Math.Sign (step)) {
            yield break; // invalid input
        }
        var i = start;
        // The end is excluded, so Range(0, 3) yields 0, 1, 2. Repeated adding can leave float
        // drift in the later values.
        while (i.InRange (start, end)) {
            yield return i;
            i += step;
        }
    }

    public static IEnumerable<double> FixedIntervalRange (double start, double end, double interval) {
        var sign = Math.Sign (end - start);
        // The start is moved towards end onto a multiple of interval. For example, start 5, end 30
        // and interval 10 yield 10, 20.
        var newStart = start.NearestMod (interval, sign);
        var step = interval * sign;
        return Range (newStart, end, step);
    }

    public static int FixedIntervalRangeLength (double start, double end, double interval) {
        var sign = Math.Sign (end - start);
        var newStart = start.NearestMod (interval, sign);
        var step = interval * sign;
        // Counts the steps from the rounded start while they stay inside the original [start, end)
        // span.
        var i = newStart;
        var count = 0;
        while (i.InRange (start, end)) {
            count++;
            i += step;
        }
        return count;
    }

    public static double Mod (this float dividend, double divisor) {
        return Mod ((double) dividend, divisor);
    }

    public static double Mod (this int dividend, double divisor) {
        return Mod ((double) dividend, divisor);
    }

    /// Returns signed remainder of x / y
    public static double Mod (this double dividend, double divisor) {
        if (divisor == 0d) {
            throw new ArgumentException("Divisor cannot be 0");
        }
        // Truncated remainder, so the sign follows the dividend: -7 mod 3 gives -1.
        return dividend - divisor * Math.Truncate(dividend / divisor);
    }

    public static double AbsMod (this float dividend, double divisor) {
        return AbsMod ((double) dividend, divisor);
    }

    public static double AbsMod (this int dividend, double divisor) {
        return AbsMod ((double) dividend, divisor);
    }

    /// Returns absolute remainder of x / y
    public static double AbsMod (this double dividend, double divisor) {
        double val = Mod (dividend, divisor);
        // Shifts a negative remainder up by |divisor| into [0, |divisor|). For example, -7 mod 3
        // gives -1 + 3 = 2.
        return (val >= 0d) ? val : val + Math.Abs(divisor);
    }

    /// Returns |value| rounded to the nearest multiple of |divisor| in |direction|
    ///
    /// Example:
    /// 10.NearestMod (12, Mathf.Sign (7)); // 12
    /// 10.NearestMod (12, Mathf.Sign (-7)); // 0
    /// -10.NearestMod (12, Mathf.Sign (-7)); // -12
    /// -10.NearestMod (12, Mathf.Sign (7)); // -0
    public static double NearestMod (this float value, double divisor, double direction) {
        return NearestMod ((double) value, divisor, direction);
    }

    public static double NearestMod (this int value, double divisor, double direction) {
        return NearestMod ((double) value, divisor, direction);
    }

    public static int NearestMod (this int value, int divisor, double direction) {
        return (int) NearestMod ((double) value, (double) divisor, direction);
    }

    /// Returns |value| rounded to the nearest multiple of |divisor| in |direction|
    ///
    /// Example:
    /// 10.NearestMod (12, Mathf.Sign (7)); // 12
    /// 10.NearestMod (12, Mathf.Sign (-7)); // 0
    /// -10.NearestMod (12, Mathf.Sign (-7)); // -12
    /// -10.NearestMod (12, Mathf.Sign (7)); // -0
    public static double NearestMod (this double value, double divisor, double direction) {
        var val = value / divisor;
        // Any direction of 0 or below rounds down. A value that is already a multiple stays
        // unchanged.
        val = direction > 0d ? Math.Ceiling(val) : Math.Floor(val);
        return val * divisor;
    }

    public static double ModAdd (this float a, double b, double divisor) {
        return ModAdd ((double) a, b, divisor);
    }

    public static double ModAdd (this int a, double b, double divisor) {
        return ModAdd ((double) a, b, divisor);
    }

    public static double ModAdd (this double a, double b, double divisor) {
        return Mod (a + b, divisor);
    }

    public static double ModSubtract (this float a, double b, double divisor) {
        return ModSubtract ((double) a, b, divisor);
    }

    public static double ModSubtract (this int a, double b, double divisor) {
        return ModSubtract ((double) a, b, divisor);
    }

    public static double ModSubtract (this double a, double b, double divisor) {
        return Mod (a - b, divisor);
    }

    public static bool ModInRange (this float value, double start, double end, double divisor, double direction = 1d) {
        return ModInRange ((double) value, start, end, divisor, direction);
    }

    public static bool ModInRange (this int value, double start, double end, double divisor, double direction = 1d) {
        return ModInRange ((double) value, start, end, divisor, direction);
    }

    /// Returns true if |value| is non-Zeroly inside range between |start| and |end| at looping interval |divisor| in both direction
    public static bool ModInRange (this double value, double start, double end, double divisor, double direction = 1d) {
        // After this, all three lie in [0, |divisor|), so the wrap point is always 0 and never
        // divisor.
        value = value.AbsMod (divisor);
        start = start.AbsMod (divisor);
        end = end.AbsMod (divisor);

        // In this case the span does not cross 0, and a plain range check is enough.
        if ((direction >= 0d && end >= start) || (direction < 0d && end <= start)) {
            return value.InRange (start, end);
        }
        // Neither downward branch can reach 0, so the wrap point is accepted here unless it is the
        // excluded end. For example, divisor 360, start 30, end 300, direction -1.
        if (value == 0d && value != end) {
            return true;
        }
        if (direction >= 0d) {
            // Splits into [start, divisor) and [0, end). For example, with divisor 360, start 300
            // and end 30, 350 and 10 are inside but 30 is not.
            return value.InRange (start, divisor) || value.InRange (0, end);
        }
        return value.InRange (start, 0) || value.InRange (divisor, end);
    }

    /// Returns values from |start| in increments of |step|, wrapped at |divisor|,
    /// as long as they stay inside the looping range between |start| and |end|
    public static IEnumerable<double> ModRange (double start, double end, double divisor, double direction = 1d, double step = 1d) {
        if (Math.Sign (direction) != Math.Sign (step)) {
            yield break; // invalid input
        }
        var i = start;
        while (i.ModInRange (start, end, divisor, direction)) {
            yield return i;
            // Only the first value is returned unwrapped. For example, ModRange(350, 20, 360, 1,
            // 10) yields 350, 0, 10.
            i = AbsMod (i + step, divisor);
        }
    }

    public static double EvaluateLineThroughPoints (float x, float x1, float y1, float x2, float y2) {
        // x1 must differ from x2. For example, the points (0,0) and (2,4) at x = 1 give 2.
        return (y2 - y1) / (x2 - x1) * (x - x1) + y1;
	}
}
