/*
 * Parses a decimal integer string and adds one, so "41" gives "42".
 */
using UnityEngine;
using System;

public static class StringE {

    public static string Increment (this string number) {
        return (Convert.ToInt32(number) + 1).ToString();
    }
}
