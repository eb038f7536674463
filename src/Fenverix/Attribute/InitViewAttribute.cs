/*
 * A marker attribute with no data, allowed only on classes.
 */
using System;

namespace Fenverix.Attribute
{
    [System.AttributeUsage(AttributeTargets.Class)]
    public class InitViewAttribute : System.Attribute
    {
        public InitViewAttribute()
        {

        }
    }
}
