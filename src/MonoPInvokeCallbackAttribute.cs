/*
 * A marker attribute whose constructor ignores the type it is given.
 */
using UnityEngine;
using System;

#region Message_to_MSG

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) { }
}
#endregion
