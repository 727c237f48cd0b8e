/*
 * Extension helpers for random list picks, floor rounding and stepping editor Rects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class HelperClass
{
    public static T Random<T> (this List<T> list)
    {
        // The integer Range excludes the max, so every element can be picked; an empty list
        // throws.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static float Round(this float v, int signs) {
        if (signs == 0) return Mathf.FloorToInt(v);
        // This floors rather than rounds: 3.147 with 2 signs gives floor(314.7) / 100 = 3.14.
        int s = Mathf.FloorToInt(Mathf.Pow(10, signs));
        return (Mathf.Floor(v * s)) / s;
    }

    public static float FloorToSpecificInt(this float v, int baseV) {
        // Floors to a multiple of baseV: 17 with base 5 gives 15.
        return Mathf.FloorToInt(v / baseV) * baseV;
    }


    public static Rect NextLine(this Rect r){
        // Each line is 18 units tall.
        r.y += 18;
        return r;
    }

    public static Rect Indent(this Rect r){
        r.x += 10;
        r.width -= 10;
        return r;
    }

    public static Rect Unindent(this Rect r){
        r.x -= 10;
        r.width += 10;
        return r;
    }
}
