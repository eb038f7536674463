/*
 * A string extension that returns false for null or empty strings without calling the predicate.
 */
using UnityEngine;
public static class CommonExtension
{
    /// <summary>
    /// 断言Extension
    /// </summary>
    public static bool SafePredicate(this string _str, System.Predicate<string> _predicate)
    {
        if (string.IsNullOrEmpty(_str))
            return false;
        return _predicate(_str);
    }
}
