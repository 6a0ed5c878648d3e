/*
 * Marks a serialized field that the inspector shows but does not let anyone edit.
 */
using System;
using UnityEngine;

namespace GarnoNo
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}
