/*
 * Throws a plain Exception with a string.Format message when a condition is false.
 */
using System;

public class Assert
{
    public static void Be(bool condition, string msg, params System.Object[] para)
    {
        if (!condition)
        {
            throw new System.Exception(string.Format(msg, para));
        }
    }
}
